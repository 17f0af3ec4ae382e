/*
 * Unit tests, without HTTP, for rules the API depends on: the decimal date and time converters of
 * the legacy tables, the shape of ValidationResult errors, how the database login setting is
 * split, and how the attachment path is filled in. BancoDados options are built through the real
 * AddDalririoPontoMobile registration from an in-memory configuration, so binding and
 * post-processing run as in the app.
 */
using Dalririo.Ponto.Mobile.Domain;
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Infra.Data.ValueConverters;
using Dalririo.Ponto.Mobile.Options;
using DalririoFramework.CrossCutting.Criptografia;
using FluentValidation;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting.Internal;
using Microsoft.Extensions.Options;
using ValidationFailure = FluentValidation.Results.ValidationFailure;
using Xunit;

namespace Dalririo.Ponto.Mobile.Tests;

/// <summary>
/// Rules under the jobs that HTTP reaches only in part.
/// </summary>
public class RegrasTests
{
    [Fact]
    public void DatasEHorasDasTabelasLegadas_SaoDecimais_ZeroEDataVazia()
    {
        var data = new DateConverter();
        var hora = new TimeConverter();

        // Dates become yyyyMMdd decimals; DateTime.MinValue and 0 map to each other both ways, for
        // empty dates.
        Assert.Equal(20260310m, data.ConvertToProvider(new DateTime(2026, 3, 10)));
        Assert.Equal(0m, data.ConvertToProvider(DateTime.MinValue));
        Assert.Equal(DateTime.MinValue, data.ConvertFromProvider(0m));
        Assert.Equal(new DateTime(2026, 3, 10), data.ConvertFromProvider(20260310m));
        // Times become HHmmss decimals, so 9:05:30 becomes 90530, with no leading zero.
        Assert.Equal(90530m, hora.ConvertToProvider(new TimeSpan(9, 5, 30)));
        Assert.Equal(new TimeSpan(23, 59, 59), hora.ConvertFromProvider(235959m));
    }

    [Fact]
    public void ValidationResult_UmErroPorCampoETextoVariosSaoLista()
    {
        // Two failures on Senha and one on Hash show both shapes of the error dictionary.
        var resultado = new ValidationResult(new ValidationException(new[]
        {
            new ValidationFailure("Senha", "vazia"),
            new ValidationFailure("Senha", "curta"),
            new ValidationFailure("Hash", "inválido")
        }));

        Assert.False(resultado.IsValid);
        // A field with several failures maps to a list of messages, and a field with one failure
        // maps to a plain string.
        Assert.Equal(new[] { "vazia", "curta" }, resultado.Erros["Senha"]);
        Assert.Equal("inválido", resultado.Erros["Hash"]);
    }

    [Fact]
    public void BancoDados_LoginSeparaNoPrimeiroPonto_SemPontoNaoTemSenha_MysqlLevaAPorta()
    {
        BancoDadosOptions Opcoes(string login)
        {
            var configuracao = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["Base Dados:BancoDados"] = "MySQL",
                ["Base Dados:Login"] = login.Criptografar(Settings.KeyIni),
                ["BancoDados:Porta"] = "3306"
            }).Build();
            var services = new ServiceCollection().AddSingleton<IConfiguration>(configuracao);
            // The environment is set to Production, so this test runs under production settings
            // rather than Development.
            services.AddDalririoPontoMobile(configuracao, new HostingEnvironment { EnvironmentName = "Production" });
            return services.BuildServiceProvider().GetRequiredService<IOptions<BancoDadosOptions>>().Value;
        }

        var comPontos = Opcoes("ponto.se.nha");
        var semPonto = Opcoes("ponto");

        // Only the first dot splits the login, so "ponto.se.nha" gives the user "ponto" and the
        // password "se.nha"; the port comes from BancoDados:Porta.
        Assert.Equal(("ponto", "se.nha", 3306), (comPontos.Usuario, comPontos.Senha, comPontos.Porta));
        // With no dot, the whole login is the user and the password is empty.
        Assert.Equal(("ponto", ""), (semPonto.Usuario, semPonto.Senha));
    }

    [Fact]
    public void Anexos_CaminhoSemDriveGanhaDrive_CompartilhamentoDeRedeFica()
    {
        // A rooted path without a drive gets "C:" in front, and a network share stays as it is.
        Assert.Equal(@"C:\anexos", new AnexoOptions { Caminho = @"\anexos" }.Caminho);
        Assert.Equal(@"\\servidor\anexos", new AnexoOptions { Caminho = @"\\servidor\anexos" }.Caminho);
    }
}
