/*
 * User password-reset request with no response; its fields come from RecuperarSenhaCommandBase.
 */
using MediatR;
using System.Diagnostics.CodeAnalysis;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class RecuperarSenhaUsuarioCommand : RecuperarSenhaCommandBase, IRequest
{
}
