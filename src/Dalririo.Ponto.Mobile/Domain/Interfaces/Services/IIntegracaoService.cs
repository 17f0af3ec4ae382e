/*
 * Internal contract with one asynchronous call that returns a bool and takes no token.
 */
namespace Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
internal interface IIntegracaoService
{
    Task<bool> IntegrarMarcacoes();
}
