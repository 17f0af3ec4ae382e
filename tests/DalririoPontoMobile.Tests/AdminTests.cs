/*
 * Integration tests of the admin endpoints, run against the shared ApiFixture, which sends
 * requests, logs in, waits on configuration values and captures the mail sent. They cover login
 * and the Admin role claim, and the password change that only the admin may make and that must not
 * be stored as plain text. They also cover the recovery flow: requesting a code by mail, using it
 * once and validating it.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using Xunit;
using static Dalririo.Ponto.Mobile.Tests.ApiFixture;

namespace Dalririo.Ponto.Mobile.Tests;

/// <summary>
/// Jobs 14 to 18. A test that changes the admin's password puts the first one back.
/// </summary>
[Collection(nameof(ApiFixture))]
public class AdminTests
{
    private readonly ApiFixture _api;

    public AdminTests(ApiFixture api)
    {
        _api = api;
    }

    private async Task AlterarSenha(string token, string novaSenha)
    {
        // The current password is sent empty and 200 is still expected.
        var resposta = await _api.Enviar(HttpMethod.Put, "Admin/Senha", new { senhaAtual = "", novaSenha }, token);
        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        // Waits until configuration shows the new Admin:Senha, so the next login uses it.
        await _api.EsperarConfiguracao("Admin:Senha", novaSenha);
    }

    [Fact]
    public async Task Login_DaOTokenDeAdmin_RecusaSenhaErrada()
    {
        var errada = await _api.Enviar(HttpMethod.Post, "Admin/Login", new { usuario = "admin", senha = "errada" });

        // ReadJwtToken only decodes the token without checking the signature, which is enough to
        // read the role claim.
        var token = new JwtSecurityTokenHandler().ReadJwtToken(await _api.LoginAdmin());

        Assert.Equal(HttpStatusCode.Unauthorized, errada.StatusCode);
        Assert.Equal("Admin", token.Claims.First(c => c.Type == "role").Value);
    }

    [Fact]
    public async Task AlterarSenha_GravaCriptografado_SoParaOAdmin()
    {
        var token = await _api.LoginAdmin();
        // A non-admin token gets 403: it is authenticated but not in the Admin role.
        var usuario = await _api.Enviar(HttpMethod.Put, "Admin/Senha", new { senhaAtual = SenhaAdmin, novaSenha = "usuario" }, await _api.Login("12345678909"));
        Assert.Equal(HttpStatusCode.Forbidden, usuario.StatusCode);

        await AlterarSenha(token, "trocada");

        // The settings file in the output folder must not hold the new password as plain text.
        Assert.DoesNotContain("trocada", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.dalririo")));
        // Puts SenhaAdmin back so later tests can log in.
        await AlterarSenha(await _api.LoginAdmin("trocada"), SenhaAdmin);
    }

    [Fact]
    public async Task RecuperarSenha_EnviaOLinkSoAoEmailDoAdmin()
    {
        // The mail count taken first shows that the unknown address gets 200 with nothing sent.
        var enviados = _api.Correio.Quantidade;
        var outro = await _api.Enviar(HttpMethod.Post, "Admin/Senha/Recuperar", new { email = "maria@example.com" });
        Assert.Equal(HttpStatusCode.OK, outro.StatusCode);
        Assert.Equal(enviados, _api.Correio.Quantidade);

        var resposta = await _api.Enviar(HttpMethod.Post, "Admin/Senha/Recuperar", new { email = "admin@localhost" });

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        Assert.Contains("Fingindo enviar email para admin@localhost: Restaurar senha admin", _api.Correio.Texto);
        Assert.NotEmpty(_api.Correio.Codigo("nova-senha"));
    }

    [Fact]
    public async Task RecuperarSenha_CriaASenhaNovaComOCodigo()
    {
        await _api.Enviar(HttpMethod.Post, "Conta/Senha/Recuperar", new { email = "maria@example.com" });
        // A code issued through the Conta recovery route gets 404 on the admin route.
        var doFuncionario = await _api.Enviar(HttpMethod.Post, "Admin/Senha/Recuperar/" + _api.Correio.Codigo("nova-senha"), new { novaSenha = "tomada" });
        await _api.Enviar(HttpMethod.Post, "Admin/Senha/Recuperar", new { email = "admin@localhost" });
        var codigo = _api.Correio.Codigo("nova-senha");

        var resposta = await _api.Enviar(HttpMethod.Post, "Admin/Senha/Recuperar/" + codigo, new { novaSenha = "recuperada" });
        // A code that was already used, like a random one, is expected to give 401.
        var usado = await _api.Enviar(HttpMethod.Post, "Admin/Senha/Recuperar/" + codigo, new { novaSenha = "outra" });
        var desconhecido = await _api.Enviar(HttpMethod.Post, "Admin/Senha/Recuperar/" + Guid.NewGuid(), new { novaSenha = "outra" });

        Assert.Equal(HttpStatusCode.NotFound, doFuncionario.StatusCode);
        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        await _api.EsperarConfiguracao("Admin:Senha", "recuperada");
        // Restores SenhaAdmin before the remaining asserts, so a failure below still leaves the
        // password as it was.
        await AlterarSenha(await _api.LoginAdmin("recuperada"), SenhaAdmin);
        Assert.Equal(HttpStatusCode.Unauthorized, usado.StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, desconhecido.StatusCode);
    }

    [Fact]
    public async Task RecuperarSenha_ValidaOCodigo()
    {
        await _api.Enviar(HttpMethod.Post, "Admin/Senha/Recuperar", new { email = "admin@localhost" });

        var valido = await _api.Enviar(HttpMethod.Get, "Admin/Senha/Recuperar/Validar/" + _api.Correio.Codigo("nova-senha"));
        var desconhecido = await _api.Enviar(HttpMethod.Get, "Admin/Senha/Recuperar/Validar/" + Guid.NewGuid());

        // Ler parses the JSON body; the mailed code must report isValid true.
        Assert.True((await Ler(valido)).GetProperty("isValid").GetBoolean());
        Assert.Equal(HttpStatusCode.Unauthorized, desconhecido.StatusCode);
    }
}
