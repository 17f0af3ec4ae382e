/*
 * Admin password-reset request with no response; its fields come from RecuperarSenhaCommandBase.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class RecuperarSenhaAdminCommand : RecuperarSenhaCommandBase, IRequest
{
}
