using System;
using System.Reflection;
using FluentValidation;
using Dalririo.Ponto.Mobile.Domain.Interfaces;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
using Dalririo.Ponto.Mobile.Domain.Services;
using Dalririo.Ponto.Mobile.Options;
using Dalririo.Quiosque.Domain.Services;
using Dalririo.Quiosque.Domain.Services.Templates;
using DalririoFramework.CrossCutting.Criptografia;
using MediatR;
using MediatR.Pipeline;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace Dalririo.Ponto.Mobile.Domain
{
    /// <summary>
    /// Classe de configuração para injeção de dependência dos serviços do projeto DalririoPontoMobile.
    /// </summary>
    public static class Container
    {
        /// <summary>
        /// Configura os serviços abaixo:
        ///     Serviços:
        ///     - IEmailService
        ///     - IIntegracaoService
        /// <para>Validadores:</para>
        /// <para>- FluentValidation: Registra de forma automática todos os validadores e subvalidadores do projeto core.</para> 
        /// <para>- MediatR: Registra todas as rotas (<code>IRequestHandler</code>).</para> 
        /// </summary>
        /// <param name="services">Injeção de dependência.</param>
        /// <param name="configuration">Interface do arquivo de configuração.</param>
        /// <param name="environment">Ambiente de deploy da aplicação.</param>
        public static IDalririoPontoMobileServiceBuilder AddDalririoPontoMobile(this IServiceCollection services, IConfiguration configuration, IHostEnvironment environment)
        {
            // Config
            AddOptions(services, configuration);

            // One assembly is scanned for MediatR handlers and for validators alike.
            var assembly = typeof(Container).Assembly;

            // Validators ### MediatR ###
            services.AddMediatR(assembly);
            // Validators are found by reflection; a new AbstractValidator in this assembly is
            // picked up with no extra registration.
            services.AddValidatorsFromAssembly(assembly);

            // Behavior 
            services.AddTransient(typeof(IPipelineBehavior<,>), typeof(Behavior.ValidationBehavior<,>));

            // Runs after AddOptions, so options are registered before the services that read them.
            AddServices(services, environment);

            // Returned so a host can chain AddConfigurationWriter, AddUsuarioService and
            // AddMailTemplate, which replace the stubs registered here.
            return new DalririoPontoMobileAppBuilder(services);
        }

        /// <summary>
        /// Adiciona a interface que grava o arquivo de configurações para alterar configurações de banco de dados e sistemas integrados.
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="implementationFactory"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static IDalririoPontoMobileServiceBuilder AddConfigurationWriter<T>(this IDalririoPontoMobileServiceBuilder builder, Func<IServiceProvider, T>? implementationFactory = null) where T : class, IConfigurationWriter
        {
            // Replace swaps out ConfigurationWriterStub, whose constructor always throws, so this
            // call is required before the writer is resolved.
            return builder.Add<IConfigurationWriter, T>(implementationFactory, ServiceLifetime.Transient);
        }

        /// <summary>
        /// Adiciona a interface para o serviço de usuário que será injetada nas classes para validar as permissões do usuário em MediatR e Validators.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder"></param>
        /// <param name="implementationFactory"></param>
        /// <returns></returns>
        public static IDalririoPontoMobileServiceBuilder AddUsuarioService<T>(this IDalririoPontoMobileServiceBuilder builder, Func<IServiceProvider, T>? implementationFactory = null) where T : class, IUsuarioService
        {
            // Replaces UsuarioServiceStub with the host's implementation as a transient service.
            return builder.Add<IUsuarioService, T>(implementationFactory, ServiceLifetime.Transient);
        }

        public static IDalririoPontoMobileServiceBuilder AddMailTemplate(this IDalririoPontoMobileServiceBuilder builder, Action<TemplateEmailOptions> options)
        {
            // ConfigureAll applies the delegate to every named instance of TemplateEmailOptions,
            // not only the default one.
            builder.Services.ConfigureAll(options);

            // Templates are transient, so each resolution reads the options snapshot again.
            builder.Services.AddTransient<NovoUsuarioMailTemplate>();
            builder.Services.AddTransient<EsqueciSenhaMailTemplate>();
            builder.Services.AddTransient<TesteConfiguracaoMailTemplate>();

            return builder;
        }

        private static void AddServices(IServiceCollection services, IHostEnvironment environment)
        {
            services.AddTransient<IIntegracaoService, IntegracaoService>();

            // In Development the stub takes the place of EmailService, so no SMTP settings are
            // needed.
            if (environment.IsDevelopment())
            {
                services.AddTransient<IEmailService, EmailServiceStub>();
            }
            else
            {
                services.AddTransient<IEmailService, EmailService>();
            }
        
            // Stubs registered here are replaced by the Add* extension methods through
            // services.Replace.
            services.AddTransient<IUsuarioService, UsuarioServiceStub>();

            services.AddTransient<IConfigurationWriter, ConfigurationWriterStub>();
        }

        private static void AddOptions(IServiceCollection services, IConfiguration configuration)
        {
            // Binds the "BancoDados" section first; the delegate further down runs after this
            // binding and overwrites the fields it sets.
            services.Configure<BancoDadosOptions>(configuration.GetSection(BancoDadosOptions.BancoDados));
            services.Configure<IntegracaoOptions>(configuration.GetSection(IntegracaoOptions.Integracao));
            services.Configure<EmailOptions>(configuration.GetSection(EmailOptions.Email));
            services.Configure<AdminOptions>(configuration.GetSection(AdminOptions.Admin));
            services.Configure<BaseUrlOptions>(configuration.GetSection(BaseUrlOptions.BaseUrl));

            // Caminho comes from the "Base Dados:Empresa" key, not from a section named after the
            // class.
            services.AddOptions<AnexoOptions>().Configure<IConfiguration>((options, config) =>
            {
                options.Caminho = config.GetValue<string>("Base Dados:Empresa");
            });

            services.AddOptions<BancoDadosOptions>().Configure<IConfiguration>((options, config) =>
            {
                // The login value is decrypted with Settings.KeyIni and holds user and password
                // joined by a dot.
                var acessoBanco = config.GetValue<string>("Base Dados:Login").Descriptografar(Settings.KeyIni);
                // An empty login yields two empty strings; "user.pass" splits at its first dot into
                // user and pass, so a password may hold dots, and a login without a dot has no password.
                var usuarioSenha = !string.IsNullOrWhiteSpace(acessoBanco) ? acessoBanco.Split('.', 2): new string[2]{string.Empty, string.Empty};
                
                // GetValue returns null for a missing key, and ToLower on null throws when the
                // options are built.
                options.Tipo = config.GetValue<string>("Base Dados:BancoDados").ToLower();
                options.Endereco = config.GetValue<string>("Base Dados:NumeroIPHost").Descriptografar(Settings.KeyIni);
                options.Nome = config.GetValue<string>("Base Dados:DataBaseName").Descriptografar(Settings.KeyIni);
                options.Usuario = usuarioSenha[0];
                options.Senha = usuarioSenha.Length > 1 ? usuarioSenha[1] : string.Empty;
                options.Odbc = config.GetValue<string>("Base Dados:DataSourceName").Descriptografar(Settings.KeyIni);
                
                if (options.Tipo.ToLower() == "mysql")
                {
                    options.Porta = config.GetSection(BancoDadosOptions.BancoDados).GetValue<int>(nameof(BancoDadosOptions.Porta));
                }
            });
        }
        
        /// <summary>
        /// Replace removes the first registration of TService and adds this descriptor, so the last
        /// call for a service wins.
        /// </summary>
        private static IDalririoPontoMobileServiceBuilder Add<TService, TImplementation>(this IDalririoPontoMobileServiceBuilder builder, Func<IServiceProvider, TImplementation>? implementationFactory = null, ServiceLifetime serviceLifetime = ServiceLifetime.Scoped) where TService : class where TImplementation : class, TService
        {
            var services = builder.Services;

            // A factory, when given, takes priority over building TImplementation by its
            // constructor.
            var descriptor = implementationFactory != null
                ? ServiceDescriptor.Describe(typeof(TService), implementationFactory, serviceLifetime)
                : ServiceDescriptor.Describe(typeof(TService), typeof(TImplementation), serviceLifetime);
            
            services.Replace(descriptor);

            return builder;
        }
    }
}
