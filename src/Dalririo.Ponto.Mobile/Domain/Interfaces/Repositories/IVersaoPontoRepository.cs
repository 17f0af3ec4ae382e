/*
 * Reads the single version record through one asynchronous call.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
public interface IVersaoPontoRepository
{
    Task<VersaoPontoViewModel> BuscarAsync(CancellationToken cancellationToken);
}
