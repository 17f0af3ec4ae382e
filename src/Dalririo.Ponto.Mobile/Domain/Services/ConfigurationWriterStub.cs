using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalririo.Ponto.Mobile.Domain.Interfaces;

namespace Dalririo.Ponto.Mobile.Domain.Services
{
    /// <summary>
    /// Classe criada para validar se foi implementado o <c>IConfigurationWriter</c> exigido na configuração da aplicação.
    /// </summary>
    public class ConfigurationWriterStub : IConfigurationWriter
    {
        /// <summary>
        /// The constructor throws, so resolving this writer fails until AddConfigurationWriter
        /// replaces it.
        /// </summary>
        public ConfigurationWriterStub()
        {
            throw new NotImplementedException("IConfigurationWriter não configurado, chame AddConfigurationWriter no Startup para configurar");
        }
        
        /// <summary>
        /// Never reached through the container, because construction always throws first.
        /// </summary>
        public Task WriteAsync(Dictionary<string, object> values, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }
    }
}
