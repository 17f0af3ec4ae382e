/*
 * Keeps the IServiceCollection it is given and exposes it unchanged through Services as an
 * IDalririoPontoMobileServiceBuilder, with no other state.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces;

internal class DalririoPontoMobileAppBuilder : IDalririoPontoMobileServiceBuilder
{
    public DalririoPontoMobileAppBuilder(IServiceCollection services)
    {
        Services = services;
    }

    public IServiceCollection Services { get; }
}
