/*
 * MediatR request with no response carrying current and new passwords.
 */
using MediatR;
using System.Diagnostics.CodeAnalysis;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class AlterarSenhaAdminCommand : IRequest
{
    public string? SenhaAtual { get; set; }
    public string? NovaSenha { get; set; }
}
