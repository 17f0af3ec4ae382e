using Microsoft.Extensions.Configuration;
using Dalririo.Ponto.Mobile.Domain.Resources;
using Microsoft.Extensions.Options;

namespace Dalririo.Ponto.Mobile.Options
{
    /// <summary>
    /// Opções com configurações do banco de dados.
    /// </summary>
    public class BancoDadosOptions
    {
        /// <summary>
        /// Section name, though AddOptions also fills these values from the "Base Dados" keys.
        /// </summary>
        public const string BancoDados = nameof(BancoDados);
        
        /// <summary>
        /// Endereço do banco de dados no formato IP:Porta
        /// </summary>
        public string Endereco { get; set; }

        /// <summary>
        /// Nome do banco de dados
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// Usuário do banco de dados, padrão do Postgres é postgres.
        /// </summary>
        public string Usuario { get; set; }

        /// <summary>
        /// Senha do usuário do banco de dados.
        /// </summary>
        public string Senha { get; set; }

        public int Porta { get; set; }

        public string Tipo { get; set; }

        public string Odbc { get; set; }

        public string EnderecoCompleto => Porta > 0 ? $"{Endereco}:{Porta}" : Endereco;
    }
}
