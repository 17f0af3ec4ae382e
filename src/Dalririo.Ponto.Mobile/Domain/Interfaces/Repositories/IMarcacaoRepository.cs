/*
 * Punch data access: reads one day's entries, adds new punches and checks for duplicates.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Entities;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;

public interface IMarcacaoRepository
{
    Task<List<MarcacaoViewModel>> BuscarMarcacoesDia(long empresaId, long estabelecimentoId, long funcionarioId, DateTime dia, CancellationToken cancellationToken);
    void Adicionar(Marcacao marcacao);
    /// <summary>
    /// When gmt is omitted it is -3, so callers with another offset must pass it explicitly.
    /// </summary>
    Task<bool> ValidarMarcacaoExistenteAsync(
        long empresaId,
        long estabelecimentoId,
        long funcionarioId,
        DateTime dataHora,
        int gmt = -3,
        CancellationToken cancellationToken = default);
}
