using System.Net;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
using Dalririo.Ponto.Mobile.Options;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
#nullable enable

namespace Dalririo.Quiosque.Domain.Services
{
    /// <summary>
    /// Classe que implementa o envio de e-mails.
    /// </summary>
    internal class EmailService : IEmailService
    {
        /// <summary>
        /// Built once in the constructor from Endereco and reused as the sender of every SendMail
        /// call.
        /// </summary>
        private readonly MailAddress? _from;
        private readonly EmailOptions _emailOptions;
        private readonly ILogger<EmailService> _logger;

        /// <summary>
        /// Construtor com as configurações do e-mail. 
        /// </summary>
        /// <param name="emailOptions">Opções de configuração do e-mail. Endereco, Usuario, Senha, Smtp, Porta e Ssl.</param>
        /// <exception cref="System.InvalidOperationException">E-mail não foi configurado corretamente.</exception>
        public EmailService(IOptionsSnapshot<EmailOptions> emailOptions, ILogger<EmailService> logger)
        {
            // IOptionsSnapshot gives the settings as they stand for the current scope; later
            // changes reach only instances built after them.
            _emailOptions = emailOptions.Value;

            // Failing at construction stops any mail from being built without a sender address.
            if (string.IsNullOrWhiteSpace(_emailOptions.Endereco))
            {
                throw new System.InvalidOperationException("Email não configurado para envio.");
            }

            // MailAddress throws FormatException when Endereco is not a valid address, so a
            // malformed setting also fails here.
            _from = new MailAddress(_emailOptions.Endereco);
            _logger = logger;
        }

        /// <summary>
        /// Método responsável por enviar um e-mail para um destinatário específico. 
        /// </summary>
        /// <param name="to">E-mail do destinatário.</param>
        /// <param name="subject">Assunto do email gerado.</param>
        /// <param name="body">Corpo do e-mail gerado.</param>
        /// <param name="isBodyHtml">Identifica se o corpo do e-mail é HTML ou simples texto.</param>
        /// <returns>Task</returns>
        public async Task SendMail(MailAddress to, string subject, string body, bool isBodyHtml = true, CancellationToken cancellationToken = default)
        {
            // A new SmtpClient per call, disposed at the end, so no connection or credential is
            // shared between sends.
            using var client = new SmtpClient(_emailOptions.Smtp, _emailOptions.Porta)
            {
                Credentials = new NetworkCredential(_emailOptions.Usuario, _emailOptions.Senha),
                EnableSsl = _emailOptions.Ssl
            };

            // Disposing the message also releases its attachments and alternate views once the
            // send is done.
            using var message = new MailMessage(_from, to)
            {
                Subject = subject,
                Body = body,
                IsBodyHtml = isBodyHtml,
                Priority = MailPriority.High
            };

            // Only the recipient is logged; subject and body stay out of the log.
            _logger.LogInformation("Enviando e-mail para {destinatario}", to);

            // Cancelling the token aborts the send and surfaces as an exception to the caller.
            await client.SendMailAsync(message, cancellationToken);
        }

        /// <summary>
        /// Método responsável por enviar um e-mail de teste para um destinatário específico com configurações para servidor de e-mail personalizdas.
        /// </summary>
        /// <param name="to">E-mail do destinatário.</param>
        /// <param name="smtp">Servidor de e-mail (o endereço completo, não apenas o subservidor).</param>
        /// <param name="port">Porta de comunicação do servidor smpt.</param>
        /// <param name="subject">Assunto do email gerado.</param>
        /// <param name="body">Corpo do e-mail gerado.</param>
        /// <param name="isBodyHtml">Identifica se o corpo do e-mail é HTML ou simples texto.</param>
        /// <returns>Task</returns>
        public async Task SendTestMail(MailAddress to, string user, string password, string smtp, int port, string subject, string body, bool isBodyHtml = true, bool enableSsl = true, CancellationToken cancellationToken = default)
        {

            // Server, port, credentials and SSL come from the arguments, so custom settings can be
            // tried without changing EmailOptions.
            using var client = new SmtpClient(smtp, port)
            {
                Credentials = new NetworkCredential(user, password),
                EnableSsl = enableSsl
            };

            // The recipient is also the sender, so the test needs no configured Endereco.
            using var message = new MailMessage(to, to)
            {
                Subject = subject,
                Body = body,
                IsBodyHtml = isBodyHtml,
                Priority = MailPriority.High
            };

            // Same log line as SendMail, so test sends show up in the log like normal sends.
            _logger.LogInformation("Enviando e-mail para {destinatario}", to);

            await client.SendMailAsync(message, cancellationToken);
        }

    }
}
