/*
 * Reads the program version number and date as a view model projected in the query, so no entity
 * is tracked.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
using Dalririo.Ponto.Mobile.Infra.Data.Context;
using Microsoft.EntityFrameworkCore;

namespace Dalririo.Ponto.Mobile.Infra.Data.Repositories
{
    public class VersaoPontoRepository : IVersaoPontoRepository
    {
        private readonly DalririoPontoMobileContext _context;

        public VersaoPontoRepository(DalririoPontoMobileContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Null when APO900 has no row.
        /// </summary>
        public Task<VersaoPontoViewModel> BuscarAsync(CancellationToken cancellationToken)
        {
            // With several rows the first one the database returns is taken, since no order is
            // set.
            return _context.Set<VersaoPonto>()
                .Select(v => new VersaoPontoViewModel
                {
                    NumeroVersao = v.NumeroVersao,
                    DataVersao = v.DataVersao
                })
                .FirstOrDefaultAsync(cancellationToken);
        }
    }
}
