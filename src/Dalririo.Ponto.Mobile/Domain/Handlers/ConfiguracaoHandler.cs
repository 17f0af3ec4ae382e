/*
 * Reads and saves the application's settings sections (database, e-mail, integration, admin e-mail
 * and base URLs) and runs two connectivity tests. Reading maps the per-request option snapshots
 * into view models. Saving builds one dictionary that maps each section name to a new options
 * object and passes it to the configuration writer in a single call. The admin section keeps the
 * current user and password and takes only the e-mail from the request. The e-mail test sends with
 * credentials supplied in the request, not the saved ones. The database test runs one repository
 * query and ignores its result.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Interfaces;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
using Dalririo.Ponto.Mobile.Options;
using Dalririo.Ponto.Mobile.Options.Extensions;
using Dalririo.Quiosque.Domain.Services.Templates;
using MediatR;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;

namespace Dalririo.Ponto.Mobile.Domain.Handlers;

/// <summary>
/// One Handle method below serves both interfaces listed for SalvarConfiguracaoCommand.
/// </summary>
public class ConfiguracaoHandler :
    IRequestHandler<SalvarConfiguracaoCommand>,
    IRequestHandler<SalvarConfiguracaoCommand, Unit>,
    IRequestHandler<BuscarConfiguracaoCommand, ConfiguracaoViewModel>,
    IRequestHandler<TesteConfiguracaoEmailCommand>,
    IRequestHandler<TesteConfiguracaoBancoDadosCommand>
{
    private readonly IConfigurationWriter _configurationWriter;
    private readonly BancoDadosOptions _bancoDadosOptions;
    private readonly EmailOptions _emailOptions;
    private readonly IntegracaoOptions _integracaoOptions;
    private readonly AdminOptions _adminOptions;
    private readonly BaseUrlOptions _baseUrlOptions;
    private readonly IEmailService _emailService;
    private readonly IFuncionarioRepository _funcionarioRepository;
    private readonly TesteConfiguracaoMailTemplate _testeConfiguracaoMailTemplate;
    /// <summary>
    /// The fixed value passed to BuscarPorCpfAsync in the database test; the query's result is
    /// discarded.
    /// </summary>
    private const int UsuarioTeste = 1;

    public ConfiguracaoHandler(
        IConfigurationWriter configurationWriter,
        IOptionsSnapshot<BancoDadosOptions> bancoDadosOptions,
        IOptionsSnapshot<EmailOptions> emailOptions,
        IOptionsSnapshot<IntegracaoOptions> integracaoOptions,
        IOptionsSnapshot<AdminOptions> adminOptions,
        IOptionsSnapshot<BaseUrlOptions> baseUrlOptions,
        IEmailService emailService,
        IFuncionarioRepository funcionarioRepository,
        TesteConfiguracaoMailTemplate testeConfiguracaoMailTemplate)
    {
        _configurationWriter = configurationWriter;
        // Each snapshot's Value is captured once, so this instance reports the settings as they
        // were when it was resolved.
        _bancoDadosOptions = bancoDadosOptions.Value;
        _emailOptions = emailOptions.Value;
        _integracaoOptions = integracaoOptions.Value;
        _adminOptions = adminOptions.Value;
        _baseUrlOptions = baseUrlOptions.Value;
        _emailService = emailService;
        _funcionarioRepository = funcionarioRepository;
        _testeConfiguracaoMailTemplate = testeConfiguracaoMailTemplate;
    }

    /// <summary>
    /// No I/O happens here, so the result is wrapped in Task.FromResult instead of awaited.
    /// </summary>
    public Task<ConfiguracaoViewModel> Handle(BuscarConfiguracaoCommand request, CancellationToken cancellationToken)
    {
        // Only the admin e-mail goes into the view model; the admin user and password are not part
        // of it.
        var configs = new ConfiguracaoViewModel
        {
            BancoDados = new ConfiguracaoBancoDadosViewModel(_bancoDadosOptions),
            Email = new ConfiguracaoEmailViewModel(_emailOptions),
            Integracao = new ConfiguracaoIntegracaoViewModel(_integracaoOptions),
            EmailAdmin = _adminOptions.Email,
            BaseUrl = new ConfiguracaoUrlViewModel(_baseUrlOptions)
        };

        return Task.FromResult(configs);
    }

    public async Task<Unit> Handle(SalvarConfiguracaoCommand request, CancellationToken cancellationToken)
    {
        // All five sections are rebuilt from the request even if only one changed, so any field
        // the request leaves null is written as null. If a whole sub-object such as
        // request.BancoDados is null, a NullReferenceException is thrown here, before anything is
        // written.
        var values = new Dictionary<string, object>
        {
            { BancoDadosOptions.BancoDados, new BancoDadosOptions
                {
                    Endereco = request.BancoDados.Endereco,
                    Nome = request.BancoDados.Nome,
                    Usuario = request.BancoDados.Usuario,
                    Senha = request.BancoDados.Senha,
                    Porta = request.BancoDados.Porta,
                    Tipo = request.BancoDados.Tipo,
                    Odbc = request.BancoDados.Odbc
                }
            },
            { IntegracaoOptions.Integracao, new IntegracaoOptions
                {
                    LocalGravacaoLog = request.Integracao.LocalGravacaoLog,
                    GravarLog = request.Integracao.GravarLog,
                    LocalInstalacao = request.Integracao.LocalInstalacao,
                    DalririoCloud = request.Integracao.DalririoCloud
                }
            },
            { EmailOptions.Email,  new EmailOptions
                {
                    Endereco = request.Email.Endereco,
                    Usuario = request.Email.Usuario,
                    Senha = request.Email.Senha,
                    Smtp = request.Email.Smtp,
                    Porta = request.Email.Porta,
                    Ssl = request.Email.Ssl
                }
            },
            { AdminOptions.Admin,  new AdminOptions
                {
                    Email = request.EmailAdmin,
                    Usuario = _adminOptions.Usuario,
                    Senha = _adminOptions.Senha
                }
            },
            { BaseUrlOptions.BaseUrl, new BaseUrlOptions
                {
                    UrlApi = request.BaseUrl.UrlApi,
                    UrlAplicacao = request.BaseUrl.UrlAplicacao
                }
            }
        };

        // All sections go to the writer together in one call instead of one call per section.
        await _configurationWriter.WriteAsync(values, cancellationToken);

        return Unit.Value;
    }

    public async Task<Unit> Handle(TesteConfiguracaoEmailCommand request, CancellationToken cancellationToken)
    {
        // The subject is fixed and also passed to the template, so the subject line and the body
        // match.
        var assunto = "E-mail de teste de configuração | DALRIRIO - Configuração Happy";
        var testeConfiguracaoMailTemplateOptions = new TesteConfiguracaoMailTemplateOptions(assunto);
        var corpoEmail = await _testeConfiguracaoMailTemplate.BuildAsync(testeConfiguracaoMailTemplateOptions.GetProperties(), cancellationToken);
        // Address, user, password, SMTP host, port and SSL all come from the request, so settings
        // can be tested before they are saved. An invalid address string makes the MailAddress
        // constructor throw before any send is attempted.
        await _emailService.SendTestMail(new MailAddress(request.Endereco), request.Usuario, request.Senha, request.Smtp, request.Porta, assunto, corpoEmail, true, request.Ssl, cancellationToken);

        return Unit.Value;
    }

    public async Task<Unit> Handle(TesteConfiguracaoBancoDadosCommand request, CancellationToken cancellationToken)
    {
        // Success means only that the query completed; any connection or query failure comes back
        // to the caller as the repository's exception.
        await _funcionarioRepository.BuscarPorCpfAsync(UsuarioTeste, cancellationToken);
        return Unit.Value;
    }
}
