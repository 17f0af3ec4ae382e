/*
 * Covers the admin configuration routes: reading settings, saving them, testing mail and testing
 * the database. Each test logs in as admin, and the read and save tests also check that an
 * employee token gets 403. Because the fixture is shared, the save test puts the SMTP host back
 * and waits for the reload, so later tests keep the original mail settings.
 */
using System.Net;
using System.Text.Json.Nodes;
using Xunit;
using static Dalririo.Ponto.Mobile.Tests.ApiFixture;

namespace Dalririo.Ponto.Mobile.Tests;

/// <summary>
/// Jobs 19 to 22, all for the admin alone.
/// </summary>
[Collection(nameof(ApiFixture))]
public class ConfiguracaoTests
{
    private readonly ApiFixture _api;

    public ConfiguracaoTests(ApiFixture api)
    {
        _api = api;
    }

    [Fact]
    public async Task Buscar_SoParaOAdmin()
    {
        // The expected values below come from the test host's configuration files.
        var configuracao = await Ler(await _api.Enviar(HttpMethod.Get, "Configuracao", token: await _api.LoginAdmin()));
        var usuario = await _api.Enviar(HttpMethod.Get, "Configuracao", token: await _api.Login("12345678909"));

        Assert.Equal("ponto", configuracao.GetProperty("bancoDados").GetProperty("nome").GetString());
        Assert.Equal("55432", configuracao.GetProperty("bancoDados").GetProperty("odbc").GetString());
        Assert.Equal("ponto@localhost", configuracao.GetProperty("email").GetProperty("endereco").GetString());
        Assert.Equal("logs", configuracao.GetProperty("integracao").GetProperty("localGravacaoLog").GetString());
        Assert.Equal("admin@localhost", configuracao.GetProperty("emailAdmin").GetString());
        Assert.Equal(UrlAplicacao, configuracao.GetProperty("baseUrl").GetProperty("urlAplicacao").GetString());
        Assert.Equal(HttpStatusCode.Forbidden, usuario.StatusCode);
    }

    [Fact]
    public async Task Salvar_GravaCriptografado_SoParaOAdmin()
    {
        var token = await _api.LoginAdmin();
        // Parsed into a mutable JsonNode so one field can be changed and the whole object sent
        // back with PUT.
        var configuracao = JsonNode.Parse((await Ler(await _api.Enviar(HttpMethod.Get, "Configuracao", token: token))).GetRawText());
        configuracao["email"]["smtp"] = "smtp.localhost";
        // Sent before the admin save, so a 403 here shows the employee changed nothing.
        var usuario = await _api.Enviar(HttpMethod.Put, "Configuracao", configuracao, await _api.Login("12345678909"));
        Assert.Equal(HttpStatusCode.Forbidden, usuario.StatusCode);

        var resposta = await _api.Enviar(HttpMethod.Put, "Configuracao", configuracao, token);

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        // Saving writes a file that the configuration reloads asynchronously, so the test waits
        // before reading it back.
        await _api.EsperarConfiguracao("EmailConfiguracao:Smtp", "smtp.localhost");
        var salva = await Ler(await _api.Enviar(HttpMethod.Get, "Configuracao", token: token));
        Assert.Equal("smtp.localhost", salva.GetProperty("email").GetProperty("smtp").GetString());
        // The file must not hold the new host as plain text, which shows the value was written
        // encrypted.
        Assert.DoesNotContain("smtp.localhost", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.dalririo")));
        // Restores the previous host and waits for the reload, so later tests that send mail keep
        // their settings.
        configuracao["email"]["smtp"] = "localhost";
        await _api.Enviar(HttpMethod.Put, "Configuracao", configuracao, token);
        await _api.EsperarConfiguracao("EmailConfiguracao:Smtp", "localhost");
    }

    [Fact]
    public async Task TestarEmail_EnviaOEmailDeTeste()
    {
        var email = new { endereco = "teste@localhost", usuario = "teste", senha = "", smtp = "localhost", porta = 25, ssl = false };

        var resposta = await _api.Enviar(HttpMethod.Post, "Configuracao/Teste/Email", email, await _api.LoginAdmin());

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        // In Development the stub only logs the message, and Correio collects it.
        Assert.Contains("Fingindo enviar email de testes para teste@localhost: E-mail de teste de configuração", _api.Correio.Texto);
    }

    [Fact]
    public async Task TestarBancoDados()
    {
        var resposta = await _api.Enviar(HttpMethod.Post, "Configuracao/Teste/BancoDados", token: await _api.LoginAdmin());

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
    }
}
