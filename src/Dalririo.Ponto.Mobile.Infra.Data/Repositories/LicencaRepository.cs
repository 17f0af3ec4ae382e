/*
 * Reads the license data as a view model projected in the query, so only three columns are fetched
 * and no entity is tracked.
 */
using Dalririo.Ponto.Mobile.Domain.DTO.Licenca;
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
using Dalririo.Ponto.Mobile.Infra.Data.Context;
using Microsoft.EntityFrameworkCore;

namespace Dalririo.Ponto.Mobile.Infra.Data.Repositories
{
    public class LicencaRepository : ILicencaRepository
    {
        private readonly DalririoPontoMobileContext _context;

        public LicencaRepository(DalririoPontoMobileContext context)
        {
            _context = context;
        }

        public Task<LicencaViewModel> BuscarAsync(CancellationToken cancellationToken)
        {
            // With several rows the first one the database returns is taken, since no order is
            // set; the result is null when the table is empty.
            return _context.Set<Licenca>()
                .Select(l => new LicencaViewModel
                {
                    LicenciadoPara = l.LicenciadoPara,
                    NumeroSerie = l.NumeroSerie,
                    NumeroInscricao = l.NumeroInscricao
                })
                .FirstOrDefaultAsync(cancellationToken);
        }
    }
}
