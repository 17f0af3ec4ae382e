/*
 * Email sending: SendMail uses no explicit server settings, while SendTestMail receives them all.
 */
using System.Net.Mail;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces.Services;

public interface IEmailService
{
    Task SendMail(MailAddress to, string subject, string body, bool isBodyHtml = true, CancellationToken cancellationToken = default);
    /// <summary>
    /// The SMTP credentials, host and port come in as arguments; HTML body and SSL are on by
    /// default.
    /// </summary>
    Task SendTestMail(MailAddress to, string user, string password, string smtp, int port, string subject, string body, bool isBodyHtml = true, bool enableSsl = true, CancellationToken cancellationToken = default);
}
