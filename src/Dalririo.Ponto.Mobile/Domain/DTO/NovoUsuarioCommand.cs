/*
 * MediatR request with no response that carries only an Email.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class NovoUsuarioCommand : IRequest
{
    public string? Email { get; set; }
}
