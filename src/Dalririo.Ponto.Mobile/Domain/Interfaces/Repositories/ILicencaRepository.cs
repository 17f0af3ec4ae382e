using Dalririo.Ponto.Mobile.Domain.DTO.Licenca;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;

public interface ILicencaRepository
{
    Task<LicencaViewModel> BuscarAsync(CancellationToken cancellationToken);
}
