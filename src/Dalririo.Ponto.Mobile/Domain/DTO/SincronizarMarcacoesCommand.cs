/*
 * Batch of MarcacaoCommand items, answered with MarcacaoAdulteradaViewModel entries.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;
public class SincronizarMarcacoesCommand : IRequest<IEnumerable<MarcacaoAdulteradaViewModel>>
{
    public IEnumerable<MarcacaoCommand> Marcacoes { get; set; }
}
