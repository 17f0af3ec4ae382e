/*
 * Writes configuration sections keyed by section name. The single-key overload is a default
 * interface method that wraps the pair in a one-entry dictionary, so an implementation only has to
 * provide the dictionary version.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces
{
    public interface IConfigurationWriter
    {
        Task WriteAsync(Dictionary<string, object> values, CancellationToken cancellationToken = default);

        Task WriteAsync(string key, object value, CancellationToken cancellationToken = default)
        {
            return WriteAsync(new Dictionary<string, object>
            {
                { key, value }
            }, cancellationToken);
        }
    }
}
