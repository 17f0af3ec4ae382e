namespace Dalririo.Ponto.Mobile.Options
{
    /// <summary>
    /// Opções com configurações da integração.
    /// </summary>
    public class IntegracaoOptions
    {
        /// <summary>
        /// Section name bound in Container.AddOptions.
        /// </summary>
        public const string Integracao = nameof(Integracao);
        
        /// <summary>
        /// Local de instalação do Integrador de Marcações
        /// </summary>
        public string LocalInstalacao { get; set; }

        /// <summary>
        /// Grava log de execução da integração
        /// </summary>
        public bool GravarLog { get; set; }

        /// <summary>
        /// Se log gravado, diretório de destino
        /// </summary>
        public string LocalGravacaoLog { get; set; }

        /// <summary>
        /// Se usa bancoLocal do bmacloud
        /// </summary>
        public bool DalririoCloud { get; set; }
    }
}
