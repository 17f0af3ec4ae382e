/*
 * Answered with Result<string>; Code is assembly-readable and set only through SetCode.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class ValidarTokenRecuperarSenhaCommand : IRequest<Result<string>>
{
    internal string? Code { get; private set; }

    public void SetCode(string? code)
    {
        Code = code;
    }
}
