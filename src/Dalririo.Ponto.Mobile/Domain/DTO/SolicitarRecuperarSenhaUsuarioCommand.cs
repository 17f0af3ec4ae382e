/*
 * User reset-request with no response; Email comes from SolicitarRecuperarSenhaCommandBase.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class SolicitarRecuperarSenhaUsuarioCommand : SolicitarRecuperarSenhaCommandBase, IRequest
{
}
