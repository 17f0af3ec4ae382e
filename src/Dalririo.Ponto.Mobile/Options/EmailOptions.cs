namespace Dalririo.Ponto.Mobile.Options
{
    /// <summary>
    /// Opções de configuração para envio de e-mails.
    /// </summary>
    public class EmailOptions
    {
        /// <summary>
        /// The section name is "EmailConfiguracao", not the class name.
        /// </summary>
        public const string Email = "EmailConfiguracao";

        /// <summary>
        /// Endereço de e-mail, ex: no-reply@dominio.com.br
        /// </summary>
        public string Endereco { get; set; }

        /// <summary>
        /// Usuário de acesso ao e-mail, ex: no-reply, pode ser um e-mail (no-reply@dominio.com.br).
        /// </summary>
        public string Usuario { get; set; }

        /// <summary>
        /// Senha do e-mail.
        /// </summary>
        public string Senha { get; set; }

        /// <summary>
        /// Endereço do servidor SMTP, ex: smtp.google.com.
        /// </summary>
        public string Smtp { get; set; }

        /// <summary>
        /// Porta do servidor SMTP.
        /// </summary>
        public int Porta { get; set; }

        /// <summary>
        /// Passed straight to SmtpClient.EnableSsl in SendMail.
        /// </summary>
        public bool Ssl { get; set; }
    }
}
