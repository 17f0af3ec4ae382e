/*
 * Registers the database context, choosing the MySQL or PostgreSQL provider from BancoDadosOptions
 * when the context options are built, and registers the unit of work and repositories as scoped
 * services.
 */
using Dalririo.Ponto.Mobile.Domain.Interfaces;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
using Dalririo.Ponto.Mobile.Infra.Data.Context;
using Dalririo.Ponto.Mobile.Infra.Data.Repositories;
using Dalririo.Ponto.Mobile.Options;
using Dalririo.Ponto.Mobile.Options.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Dalririo.Ponto.Mobile.Infra.Data
{
    /// <summary>
    /// Classe de configuração para injeção de dependência da camada de dados.
    /// </summary>
    public static class Container
    {
        /// <summary>
        /// Configura o contexto, pelo tipo de banco de BancoDadosOptions (mysql ou PostgreSQL), os
        /// repositórios e a unidade de trabalho.
        /// </summary>
        public static IServiceCollection AddDalririoPontoMobileInfraData(this IServiceCollection services)
        {
            services.AddDbContext<DalririoPontoMobileContext>((provider, options) =>
            {
                // IOptionsSnapshot is read from the resolving scope, so configuration that has
                // changed applies to contexts built in later scopes.
                var bancoDadosOptions = provider.GetRequiredService<IOptionsSnapshot<BancoDadosOptions>>().Value;
                var connectionString = bancoDadosOptions.ToConnectionString();

                // Tipo is lowercased when the options are configured, so "MySQL" also matches; any
                // other value falls through to Npgsql.
                if (bancoDadosOptions.Tipo == "mysql")
                {
                    // AutoDetect connects to the server to read its version, so an unreachable
                    // server fails here.
                    options.UseMySql(connectionString, ServerVersion.AutoDetect(connectionString));
                }
                else
                {
                    options.UseNpgsql(connectionString);
                }
            });

            // Scoped like the context, so services resolved in one scope share one context
            // instance.
            services.AddScoped<IUnitOfWork, UnitOfWork>();
            services.AddScoped<IFuncionarioRepository, FuncionarioRepository>();
            services.AddScoped<IMarcacaoRepository, MarcacaoRepository>();
            services.AddScoped<IFuncionarioConfiguracaoRepository, FuncionarioConfiguracaoRepository>();
            services.AddScoped<ILicencaRepository, LicencaRepository>();
            services.AddScoped<IVersaoPontoRepository, VersaoPontoRepository>();

            return services;
        }
    }
}
