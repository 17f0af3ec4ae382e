/*
 * Answered with Result<string>; Cpf is text here, while IFuncionarioRepository.BuscarPorCpfAsync
 * takes a long.
 */
using MediatR;
using System.Diagnostics.CodeAnalysis;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class LoginCommand : IRequest<Result<string>>
{
    public string? Cpf { get; set; }
    public string? Senha { get; set; }
}
