/*
 * Empty MediatR request answered with a sequence of MarcacaoViewModel items.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;
public class BuscarMarcacoesDiaCommand : IRequest<IEnumerable<MarcacaoViewModel>>
{
    
}
