/*
 * Reuses the ConfiguracaoEmailViewModel shape as a MediatR request with no response.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class TesteConfiguracaoEmailCommand : ConfiguracaoEmailViewModel, IRequest
{
    
}
