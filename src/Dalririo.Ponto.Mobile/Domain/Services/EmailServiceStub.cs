/*
 * Implements IEmailService by logging what would be sent and returning completed tasks, without
 * opening any connection. The credentials passed to SendTestMail are neither used nor logged.
 */
using Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
using Dalririo.Ponto.Mobile.Options.Extensions;
using Microsoft.Extensions.Logging;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;

namespace Dalririo.Ponto.Mobile.Domain.Services;

public class EmailServiceStub : IEmailService
{
    private readonly ILogger<EmailServiceStub> _logger;

    public EmailServiceStub(ILogger<EmailServiceStub> logger)
    {
        _logger = logger;
    }

    public Task SendMail(MailAddress to, string subject, string body, bool isBodyHtml = true, CancellationToken cancellationToken = default)
    {
        // The recipient and subject are logged at Information level, but the body only at Debug,
        // so bodies appear only when debug logging is on for this category.
        _logger.LogInformation("Fingindo enviar email para {destinatario}: {assunto}", to, subject);
        _logger.LogDebug("Corpo da mensagem: {body}", body);
        return Task.CompletedTask;
    }

    public Task SendTestMail(MailAddress to, string user, string password, string smtp, int port, string subject, string body, bool isBodyHtml = true, bool enableSsl = true, CancellationToken cancellationToken = default)
    {
        // The user, password, host, port and SSL flag are ignored, so this test always succeeds
        // whatever settings are given.
        _logger.LogInformation("Fingindo enviar email de testes para {destinatario}: {assunto}", to, subject);
        _logger.LogDebug("Corpo da mensagem: {body}", body);
        return Task.CompletedTask;
    }
}
