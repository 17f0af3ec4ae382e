namespace Dalririo.Ponto.Mobile.Options
{
    /// <summary>
    /// Opções de configuração do Administrador para envio de e-mail.
    /// </summary>
    public class AdminOptions
    {
        /// <summary>
        /// Name of the configuration section bound to this class in Container.AddOptions.
        /// </summary>
        public const string Admin = nameof(Admin);
        
        public string Email { get; set; }

        /// <summary>
        /// These defaults apply when the Admin section does not set the keys.
        /// </summary>
        public string Usuario { get; set; } = "admin";

        public string Senha { get; set; } = "<ADMIN_PASSWORD_PLACEHOLDER>";
    }
}
