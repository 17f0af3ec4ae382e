/*
 * Empty MediatR request answered with a single PerfilViewModel.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class BuscarPerfilCommand : IRequest<PerfilViewModel>
{
}
