/*
 * MediatR request with no response; Code is readable only inside the assembly and can be set only
 * through SetCode.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class NovoUsuarioCadastroSenhaCommand : IRequest
{
    public string? NovaSenha { get; set; }
    internal string? Code { get; private set; }

    public void SetCode(string? code)
    {
        Code = code;
    }
}
