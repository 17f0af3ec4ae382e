/*
 * Looks up an employee's configuration flags by the company, establishment and employee id triple.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;

public interface IFuncionarioConfiguracaoRepository
{
    Task<FuncionarioConfiguracaoViewModel> BuscarPermissoesAsync(long empresaId, long estabelecimentoId, long funcionarioId, CancellationToken cancellationToken);
}
