/*
 * Reads one employee's two permission flags, matched by company, establishment and employee number
 * through the shared DoFuncionario filter on shadow keys, and maps them to a view model.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
using Dalririo.Ponto.Mobile.Infra.Data.Context;
using Microsoft.EntityFrameworkCore;

namespace Dalririo.Ponto.Mobile.Infra.Data.Repositories
{
    public class FuncionarioConfiguracaoRepository : IFuncionarioConfiguracaoRepository
    {
        private readonly DalririoPontoMobileContext _context;

        public FuncionarioConfiguracaoRepository(DalririoPontoMobileContext context)
        {
            _context = context;
        }

        /// <summary>
        /// An employee with no row in APO201 gets empty flags.
        /// </summary>
        public async Task<FuncionarioConfiguracaoViewModel> BuscarPermissoesAsync(long empresaId, long estabelecimentoId, long funcionarioId, CancellationToken cancellationToken)
        {
            // The row is only read and then discarded, so it is not tracked.
            var configuracao = await _context.Set<FuncionarioConfiguracao>()
                .DoFuncionario(empresaId, estabelecimentoId, funcionarioId)
                .AsNoTracking()
                .FirstOrDefaultAsync(cancellationToken);

            // Both defaults are false for bool, so with no row both flags read false.
            return configuracao == null
                ? new FuncionarioConfiguracaoViewModel(default, default)
                : new FuncionarioConfiguracaoViewModel(configuracao.UtilizaColetorVirtualWeb, configuracao.UtilizaAplicativo);
        }
    }
}
