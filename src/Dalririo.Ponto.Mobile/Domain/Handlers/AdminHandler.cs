/*
 * Serves the administrator's login, password change and password-recovery requests as MediatR
 * handlers. The admin's user, password and e-mail come from the AdminOptions section, read per
 * request. Login records the attempt through the user service before checking credentials, then
 * asks that service for a token that carries the Admin role claim. Both ways of changing the
 * password rewrite the whole admin section through the configuration writer and copy the current
 * e-mail and user, so only the password changes. Recovery has three steps: the request mails a
 * link with a code, validation checks the code, and recovery checks it again, writes the new
 * password and clears the code.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Exceptions;
using Dalririo.Ponto.Mobile.Domain.Interfaces;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
using Dalririo.Ponto.Mobile.Domain.Resources;
using Dalririo.Ponto.Mobile.Options;
using Dalririo.Quiosque.Domain.Services.Templates;
using MediatR;
using Microsoft.Extensions.Options;
using System.Net.Mail;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Dalririo.Ponto.Mobile.Domain.Handlers;

public class AdminHandler :
    IRequestHandler<LoginAdminCommand, Result<string>>,
    IRequestHandler<AlterarSenhaAdminCommand>,
    IRequestHandler<SolicitarRecuperarSenhaAdminCommand>,
    IRequestHandler<RecuperarSenhaAdminCommand>,
    IRequestHandler<ValidarTokenRecuperarSenhaAdminCommand, Result<string>>
{
    private readonly AdminOptions _adminOptions;
    private readonly IConfigurationWriter _configurationWriter;
    private readonly IUsuarioService _usuarioService;
    private readonly IEmailService _emailService;
    private readonly EsqueciSenhaMailTemplate _esqueciSenhaMailTemplate;
    private readonly BaseUrlOptions _baseUrlOptions;

    public AdminHandler(
        IOptionsSnapshot<AdminOptions> adminOptions,
        IConfigurationWriter configurationWriter,
        IUsuarioService usuarioService,
        IEmailService emailService,
        EsqueciSenhaMailTemplate esqueciSenhaMailTemplate,
        IOptionsSnapshot<BaseUrlOptions> baseUrlOptions)
    {
        // The snapshot's Value is captured once here; the writes below build new AdminOptions
        // objects and never modify this one, so within this instance it keeps the values read at
        // construction.
        _adminOptions = adminOptions.Value;
        _configurationWriter = configurationWriter;
        _usuarioService = usuarioService;
        _emailService = emailService;
        _esqueciSenhaMailTemplate = esqueciSenhaMailTemplate;
        _baseUrlOptions = baseUrlOptions.Value;
    }

    public async Task<Result<string>> Handle(LoginAdminCommand request, CancellationToken cancellationToken)
    {
        // The attempt is recorded before the credentials are compared, so failed logins reach the
        // user service too.
        await _usuarioService.AdicionarTentativaLoginAsync(request.Usuario, cancellationToken);
        // User and password must both equal the configured values exactly (ordinal,
        // case-sensitive); any mismatch throws before a token is requested.
        if (request.Usuario != _adminOptions.Usuario || request.Senha != _adminOptions.Senha)
            throw new UnauthorizedException(Strings.UsuarioEOuSenhaIncorretos);

        // The token carries a single role claim, Admin, which IsInRole on the user service can
        // later match.
        var token = await _usuarioService.LoginAsync(request.Usuario, new[]
        {
            new Claim(ClaimTypes.Role, Enumerators.DalririoRoles.Admin)
        }, cancellationToken);

        return new Result<string>(true, token);
    }

    public async Task<Unit> Handle(AlterarSenhaAdminCommand request, CancellationToken cancellationToken)
    {
        // Email and Usuario are copied from the current options because the whole Admin section is
        // replaced; leaving them out would write them as null.
        await _configurationWriter.WriteAsync(AdminOptions.Admin, new AdminOptions
        {
            Email = _adminOptions.Email,
            Usuario = _adminOptions.Usuario,
            Senha = request.NovaSenha
        }, cancellationToken);
        return Unit.Value;
    }

    public async Task<Unit> Handle(SolicitarRecuperarSenhaAdminCommand request, CancellationToken cancellationToken)
    {
        // When the e-mail does not match, nothing is sent and the handler still returns normally,
        // so the caller sees the same result either way.
        if (_adminOptions.Email == request.Email)
        {
            // The code is requested for the configured admin user name, which is what the two
            // code-checking handlers below compare against.
            var code = await _usuarioService.SolicitarRecuperacaoSenhaAsync(_adminOptions.Usuario, cancellationToken);
            var assunto = "Restaurar senha admin";
            var niceName = "Administrador(a)";
            // The code is placed as the last path segment after the hash route, where the client
            // application reads it from the link.
            var urlRecuperarSenha = $"{_baseUrlOptions.UrlAplicacao}/#/conta/nova-senha/{code}";
            var esqueciSenhaMailTemplateOptions = new EsqueciSenhaMailTemplateOptions(assunto, niceName, urlRecuperarSenha);
            // The template is filled from the subject, the display name and the recovery URL.
            var corpoEmail = await _esqueciSenhaMailTemplate.BuildAsync(esqueciSenhaMailTemplateOptions.GetProperties(), cancellationToken);
            // The body is sent as HTML to the configured admin address.
            await _emailService.SendMail(new MailAddress(_adminOptions.Email), assunto, corpoEmail, true, cancellationToken);
        }
        return Unit.Value;
    }

    public async Task<Unit> Handle(RecuperarSenhaAdminCommand request, CancellationToken cancellationToken)
    {
        // The service maps the code back to a user name; only a code issued for the admin user
        // passes the check below.
        var recuperarSenha = await _usuarioService.BuscarRecuperacaoSenhaAsync(request.Code, cancellationToken);
        if (recuperarSenha != _adminOptions.Usuario)
        {
            // Unknown codes and codes that belong to other users both end here with the same
            // message.
            throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);
        }

        await _configurationWriter.WriteAsync(AdminOptions.Admin, new AdminOptions
        {
            Email = _adminOptions.Email,
            Usuario = _adminOptions.Usuario,
            Senha = request.NovaSenha
        }, cancellationToken);
        // The code is removed only after the new password is written, so if the write throws, the
        // code stays usable for another try.
        await _usuarioService.RemoverRecuperacaoSenhaAsync(recuperarSenha, cancellationToken);
        return Unit.Value;
    }

    public async Task<Result<string>> Handle(ValidarTokenRecuperarSenhaAdminCommand request, CancellationToken cancellationToken)
    {
        // Same lookup as in recovery, but nothing is written or removed, so the code stays valid;
        // the empty string payload only signals success.
        var recuperarSenha = await _usuarioService.BuscarRecuperacaoSenhaAsync(request.Code, cancellationToken);
        if (recuperarSenha != _adminOptions.Usuario)
        {
            throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);
        }

        return new Result<string>(true, string.Empty);
    }
}
