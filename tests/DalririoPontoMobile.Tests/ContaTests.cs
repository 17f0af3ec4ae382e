/*
 * Tests the public about route and the employee account routes: login, new-user links, setting and
 * changing passwords, recovery and profile. Mail is checked through the fixture's Correio log, and
 * link codes are read from the last link logged. Each test uses an employee the others leave
 * alone, so one test's password changes do not break another's login. A test that removes data
 * puts it back before it asserts.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using Xunit;
using static Dalririo.Ponto.Mobile.Tests.ApiFixture;

namespace Dalririo.Ponto.Mobile.Tests;

/// <summary>
/// Jobs 1 to 10: about, the employee's login, new user, passwords and profile.
/// </summary>
[Collection(nameof(ApiFixture))]
public class ContaTests
{
    private readonly ApiFixture _api;

    public ContaTests(ApiFixture api)
    {
        _api = api;
    }

    [Fact]
    public async Task Sobre()
    {
        var sobre = await Ler(await _api.Enviar(HttpMethod.Get, "Sobre"));

        Assert.Equal("1.0.0", sobre.GetProperty("versao").GetString());
        Assert.Equal("DALRIRIO Ponto", sobre.GetProperty("nome").GetString());
        Assert.Equal("Registrador Mobile", sobre.GetProperty("descricao").GetString());
    }

    [Fact]
    public async Task Login_DaOTokenDoFuncionario_RecusaSenhaErradaBloqueiaEVersaoAusente()
    {
        // A formatted CPF with dots and a dash is accepted and belongs to employee 100.
        var token = new JwtSecurityTokenHandler().ReadJwtToken(await _api.Login("123.456.789-09"));
        Assert.Equal("User", token.Claims.First(c => c.Type == "role").Value);
        Assert.Equal("1", token.Claims.First(c => c.Type == "EmpresaId").Value);
        Assert.Equal("1", token.Claims.First(c => c.Type == "EstabelecimentoId").Value);
        Assert.Equal("100", token.Claims.First(c => c.Type == "Matricula").Value);
        Assert.Equal("12345678901", token.Claims.First(c => c.Type == "PIS").Value);

        var errada = await _api.Enviar(HttpMethod.Post, "Conta/Login", new { cpf = "12345678909", senha = "errada" });
        Assert.Equal(HttpStatusCode.Unauthorized, errada.StatusCode);
        Assert.Equal("Usuário e/ou senha incorretos", (await Ler(errada)).GetProperty("message").GetString());

        // Three failures on a CPF that no seeded employee has; the fourth call must then report a
        // block instead of a wrong password.
        for (var tentativa = 0; tentativa < 3; tentativa++)
        {
            await _api.Enviar(HttpMethod.Post, "Conta/Login", new { cpf = "55566677788", senha = "errada" });
        }

        var bloqueado = await _api.Enviar(HttpMethod.Post, "Conta/Login", new { cpf = "55566677788", senha = "errada" });
        Assert.Equal(HttpStatusCode.Unauthorized, bloqueado.StatusCode);
        Assert.StartsWith("Usuário bloqueado", (await Ler(bloqueado)).GetProperty("message").GetString());

        // The version row is put back before the assertions, so a failure here cannot leave later
        // logins without a version.
        await _api.Executar("""DELETE FROM "APO900" """);
        var semVersao = await _api.Enviar(HttpMethod.Post, "Conta/Login", new { cpf = "12345678909", senha = Senha });
        await _api.InserirVersao();
        Assert.Equal(HttpStatusCode.Unauthorized, semVersao.StatusCode);
        Assert.StartsWith("Versão do aplicativo incompatível", (await Ler(semVersao)).GetProperty("message").GetString());
    }

    [Fact]
    public async Task NovoUsuario_EnviaOLinkSoAQuemNaoTemSenha()
    {
        // The count is taken first, so the check can show that no mail went to an unknown address
        // or to an employee who already has a password.
        var enviados = _api.Correio.Quantidade;
        var desconhecido = await _api.Enviar(HttpMethod.Post, "Conta/Usuario/Novo", new { email = "ninguem@example.com" });
        // An unknown address still gets 200, just like a known one.
        Assert.Equal(HttpStatusCode.OK, desconhecido.StatusCode);
        await _api.Enviar(HttpMethod.Post, "Conta/Usuario/Novo", new { email = "maria@example.com" });
        Assert.Equal(enviados, _api.Correio.Quantidade);

        var resposta = await _api.Enviar(HttpMethod.Post, "Conta/Usuario/Novo", new { email = "joao@example.com" });

        Assert.True((await Ler(resposta)).GetProperty("isValid").GetBoolean());
        Assert.Contains("Fingindo enviar email para joao@example.com: Novo usuário", _api.Correio.Texto);
        Assert.NotEmpty(_api.Correio.Codigo("novo-usuario"));
    }

    [Fact]
    public async Task NovoUsuario_ValidaOCodigo()
    {
        // The last logged new-user link belongs to this request, because tests in the collection
        // run one at a time.
        await _api.Enviar(HttpMethod.Post, "Conta/Usuario/Novo", new { email = "joao@example.com" });

        var valido = await _api.Enviar(HttpMethod.Get, "Conta/Usuario/Novo/" + _api.Correio.Codigo("novo-usuario"));
        var desconhecido = await _api.Enviar(HttpMethod.Get, "Conta/Usuario/Novo/" + Guid.NewGuid());

        Assert.True((await Ler(valido)).GetProperty("isValid").GetBoolean());
        Assert.Equal(HttpStatusCode.Unauthorized, desconhecido.StatusCode);
    }

    [Fact]
    public async Task NovoUsuario_CriaASenhaComOCodigo()
    {
        // Uses employee 600 so that 200 stays without a password for the tests that send it
        // new-user links.
        await _api.Enviar(HttpMethod.Post, "Conta/Usuario/Novo", new { email = "lucas@example.com" });

        var codigo = _api.Correio.Codigo("novo-usuario");
        var resposta = await _api.Enviar(HttpMethod.Put, "Conta/Usuario/Novo/Senha/" + codigo, new { novaSenha = "primeira" });
        // The second use of the same code must fail, so a code creates a password only once.
        var usado = await _api.Enviar(HttpMethod.Put, "Conta/Usuario/Novo/Senha/" + codigo, new { novaSenha = "outra" });
        var desconhecido = await _api.Enviar(HttpMethod.Put, "Conta/Usuario/Novo/Senha/" + Guid.NewGuid(), new { novaSenha = "primeira" });

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        Assert.NotEmpty(await _api.Login("44455566607", "primeira"));
        Assert.Equal(HttpStatusCode.Unauthorized, usado.StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, desconhecido.StatusCode);
    }

    [Fact]
    public async Task AlterarSenha_PedeOToken()
    {
        var token = await _api.Login("22233344405");

        // Employee 400 is used so that 100 keeps the shared test password.
        var resposta = await _api.Enviar(HttpMethod.Put, "Conta/Senha", new { senhaAtual = Senha, novaSenha = "alterada" }, token);
        // Without a token the route returns 401 before it checks the passwords.
        var semToken = await _api.Enviar(HttpMethod.Put, "Conta/Senha", new { senhaAtual = "alterada", novaSenha = "outra" });

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        Assert.NotEmpty(await _api.Login("22233344405", "alterada"));
        Assert.Equal(HttpStatusCode.Unauthorized, semToken.StatusCode);
    }

    [Fact]
    public async Task RecuperarSenha_EnviaOLinkSoAoEmailCadastrado()
    {
        var enviados = _api.Correio.Quantidade;
        var desconhecido = await _api.Enviar(HttpMethod.Post, "Conta/Senha/Recuperar", new { email = "ninguem@example.com" });
        Assert.Equal(HttpStatusCode.OK, desconhecido.StatusCode);
        Assert.Equal(enviados, _api.Correio.Quantidade);

        var resposta = await _api.Enviar(HttpMethod.Post, "Conta/Senha/Recuperar", new { email = "rita@example.com" });

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        Assert.Contains("Fingindo enviar email para rita@example.com: Restaurar senha", _api.Correio.Texto);
        Assert.NotEmpty(_api.Correio.Codigo("nova-senha"));
    }

    [Fact]
    public async Task RecuperarSenha_CriaASenhaNovaComOCodigo()
    {
        await _api.Enviar(HttpMethod.Post, "Conta/Senha/Recuperar", new { email = "rita@example.com" });

        var codigo = _api.Correio.Codigo("nova-senha");
        var resposta = await _api.Enviar(HttpMethod.Post, "Conta/Senha/Recuperar/" + codigo, new { novaSenha = "recuperada" });
        var usado = await _api.Enviar(HttpMethod.Post, "Conta/Senha/Recuperar/" + codigo, new { novaSenha = "outra" });
        var desconhecido = await _api.Enviar(HttpMethod.Post, "Conta/Senha/Recuperar/" + Guid.NewGuid(), new { novaSenha = "recuperada" });

        // Employee 500 gets the new password here; no other test logs in as it with the old one.
        Assert.Equal("Senha nova criada com sucesso!", (await Ler(resposta)).GetProperty("message").GetString());
        Assert.NotEmpty(await _api.Login("33344455506", "recuperada"));
        Assert.Equal(HttpStatusCode.Unauthorized, usado.StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, desconhecido.StatusCode);
    }

    [Fact]
    public async Task RecuperarSenha_ValidaOCodigo()
    {
        await _api.Enviar(HttpMethod.Post, "Conta/Senha/Recuperar", new { email = "rita@example.com" });

        // The Validar route checks a code without using it up.
        var valido = await _api.Enviar(HttpMethod.Get, "Conta/Senha/Recuperar/Validar/" + _api.Correio.Codigo("nova-senha"));
        var desconhecido = await _api.Enviar(HttpMethod.Get, "Conta/Senha/Recuperar/Validar/" + Guid.NewGuid());

        Assert.True((await Ler(valido)).GetProperty("isValid").GetBoolean());
        Assert.Equal(HttpStatusCode.Unauthorized, desconhecido.StatusCode);
    }

    [Fact]
    public async Task Perfil()
    {
        // The expected department text comes from the FOL105 row whose code 10 matches the seeded
        // employee.
        var perfil = await Ler(await _api.Enviar(HttpMethod.Get, "Conta", token: await _api.Login("12345678909")));
        var semToken = await _api.Enviar(HttpMethod.Get, "Conta");

        Assert.Equal("MARIA DA SILVA", perfil.GetProperty("nome").GetString());
        Assert.Equal(100, perfil.GetProperty("matricula").GetInt64());
        Assert.Equal("TI", perfil.GetProperty("departamento").GetString());
        Assert.Equal("Analista", perfil.GetProperty("funcao").GetString());
        Assert.Equal(new DateTime(2020, 1, 2), perfil.GetProperty("dataAdmissao").GetDateTime());
        Assert.Equal(new DateTime(1990, 3, 15), perfil.GetProperty("dataNascimento").GetDateTime());
        // The CPF comes back masked, and the PIS is formatted from the seeded digits 12345678901.
        Assert.Equal("123.***.***-09", perfil.GetProperty("cpf").GetString());
        Assert.Equal("123.45678.90-1", perfil.GetProperty("pis").GetString());
        Assert.Equal("maria@example.com", perfil.GetProperty("email").GetString());
        Assert.Equal(HttpStatusCode.Unauthorized, semToken.StatusCode);
    }
}
