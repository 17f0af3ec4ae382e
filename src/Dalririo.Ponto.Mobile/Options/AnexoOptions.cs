using System;
using Microsoft.Extensions.Configuration;
using Dalririo.Ponto.Mobile.Domain.Resources;
using Microsoft.Extensions.Options;

namespace Dalririo.Ponto.Mobile.Options
{
    /// <summary>
    /// Opções com configurações de anexos.
    /// </summary>
    public class AnexoOptions
    {
        private string _caminho;
        
        /// <summary>
        /// Caminho do diretório de anexos.
        /// </summary>
        public string Caminho
        {
            get
            {
                // An unset path throws on read, not at startup, wrapping an ArgumentNullException
                // that names Caminho.
                if (_caminho is null)
                {
                    throw new InvalidOperationException(Strings.AplicacaoNaoConfigurada, new ArgumentNullException(nameof(Caminho)));
                }

                // Paths that do not start with a backslash, and network shares ("\\servidor\anexos"),
                // are returned unchanged.
                if(!_caminho.StartsWith("\\") || _caminho.StartsWith("\\\\")) return _caminho;
                
                // Any other rooted path without a drive gets "C:" in front, so "\anexos" becomes
                // "C:\anexos".
                return "C:" + _caminho;
            }
            set => _caminho = value;
        }
    }
}
