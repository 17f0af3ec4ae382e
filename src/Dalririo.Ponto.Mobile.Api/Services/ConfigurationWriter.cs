/*
 * Merges key/value pairs into an encrypted JSON settings file that the application's configuration
 * already loads. The constructor finds the JSON configuration provider whose path contains the
 * given file name. WriteAsync resolves that provider's physical file, decrypts and deserializes
 * any existing content, overwrites the given keys, truncates the file and writes the merged
 * dictionary back, encrypted with the same key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using DalririoFramework.CrossCutting.Criptografia;
using Dalririo.Ponto.Mobile.Domain.Interfaces;

namespace Dalririo.Ponto.Mobile.Api.Services
{
    using System.Text.Json;

    public class ConfigurationWriter : IConfigurationWriter
    {
        public const string DefaultFileName = "appsettings.dalririo";

        internal const string EncryptionKey = "<ENCRYPTION_KEY>";

        private readonly JsonConfigurationProvider _configurationProvider;

        public ConfigurationWriter(IConfiguration configuration, string filename = DefaultFileName)
        {
            // The injected IConfiguration must be an IConfigurationRoot. The match is a substring
            // test, so the first provider whose path contains the name wins.
            _configurationProvider = ((IConfigurationRoot)configuration)
                .Providers
                .OfType<JsonConfigurationProvider>()
                .FirstOrDefault(p => p.Source.Path.Contains(filename));

            if (_configurationProvider == null)
            {
                throw new ApplicationException($"JsonConfigurationProvider de \"{filename}\" não encontrado.");
            }
        }

        public async Task WriteAsync(Dictionary<string, object> values, CancellationToken cancellationToken = default)
        {
            var physicalPath = _configurationProvider.Source.FileProvider.GetFileInfo(_configurationProvider.Source.Path).PhysicalPath;

            await using var file = new FileStream(physicalPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            
            Dictionary<string, object>? currentValues = null;

            // An empty or newly created file is not decrypted, and the merge starts from an empty
            // dictionary.
            if (file.Length > 0)
            {
                await using var decryptedFile = file.Descriptografar(EncryptionKey, true);
                currentValues = await JsonSerializer.DeserializeAsync<Dictionary<string, object>>(decryptedFile,
                    cancellationToken: cancellationToken);
            }

            currentValues ??= new Dictionary<string, object>();

            // Keys in values replace stored ones, and stored keys absent from values keep their
            // value.
            foreach (var (key, value) in values)
            {
                currentValues[key] = value;
            }

            // Truncating discards the old ciphertext. FileStream also moves a position past the
            // new length back to it, so the write starts at offset 0.
            file.SetLength(0);

            await using var cryptedFile = file.Criptografar(EncryptionKey, true);
                
            await JsonSerializer.SerializeAsync(cryptedFile, currentValues, cancellationToken: cancellationToken);
        }
    }
}
