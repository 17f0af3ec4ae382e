/*
 * Exposes the IServiceCollection so extensions can add registrations to it.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces;

public interface IDalririoPontoMobileServiceBuilder
{
    IServiceCollection Services { get; }
}
