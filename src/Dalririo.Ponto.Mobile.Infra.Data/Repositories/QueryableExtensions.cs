using Microsoft.EntityFrameworkCore;

namespace Dalririo.Ponto.Mobile.Infra.Data.Repositories
{
    internal static class QueryableExtensions
    {
        /// <summary>
        /// Rows of one employee, by the shadow key that MarcacaoMap and FuncionarioConfiguracaoMap
        /// name after the Funcionario navigation.
        /// </summary>
        public static IQueryable<T> DoFuncionario<T>(this IQueryable<T> query, long empresaId, long estabelecimentoId, long funcionarioId) where T : class
        {
            return query.Where(e => EF.Property<long>(e, "FuncionarioEmpresaId") == empresaId
                                    && EF.Property<long>(e, "FuncionarioEstabelecimentoId") == estabelecimentoId
                                    && EF.Property<long>(e, "FuncionarioMatricula") == funcionarioId);
        }
    }
}
