/*
 * Plugs the encrypted settings file into the configuration system. Build returns a provider that
 * decrypts the stream with ConfigurationWriter.EncryptionKey and then leaves the JSON parsing to
 * the base provider. A zero-length file skips decryption and yields an empty, case-insensitive key
 * set.
 */
namespace Dalririo.Ponto.Mobile.Api.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using DalririoFramework.CrossCutting.Criptografia;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Configuration.Json;

    /// <summary>
    /// The JSON file that ConfigurationWriter writes encrypted, read back decrypted; an empty file
    /// holds no values.
    /// </summary>
    public class ConfigurationWriterSource : JsonConfigurationSource
    {
        public override IConfigurationProvider Build(IConfigurationBuilder builder)
        {
            // EnsureDefaults fills in the file provider and other unset defaults from the builder,
            // which the base provider needs to open Path.
            EnsureDefaults(builder);
            return new ConfigurationWriterProvider(this);
        }

        private sealed class ConfigurationWriterProvider : JsonConfigurationProvider
        {
            public ConfigurationWriterProvider(JsonConfigurationSource source) : base(source)
            {
            }

            public override void Load(Stream stream)
            {
                if (stream.Length == 0)
                {
                    Data = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    return;
                }

                base.Load(stream.Descriptografar(ConfigurationWriter.EncryptionKey, false));
            }
        }
    }
}
