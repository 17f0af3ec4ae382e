/*
 * Starts the API in memory on a PostgreSQL database, seeds that database, and gives tests helpers
 * to call routes, log in, run SQL and read the mail the API logs. The constructor first deletes
 * any written appsettings.dalririo, then touches Services, which builds the host, to get the
 * connection string, and finally truncates and refills the tables. Every test in the shared
 * collection sees one instance, so data, the mail log and written settings carry over from one
 * test to the next. The Correio logger keeps only mail-service log lines, and tests read link
 * codes from them.
 */
using System.Collections.Concurrent;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Options;
using Dalririo.Ponto.Mobile.Options.Extensions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Npgsql;
using Xunit;

namespace Dalririo.Ponto.Mobile.Tests;

/// <summary>
/// Every test class marked with this collection name shares one ApiFixture, and xUnit runs those
/// classes one after another rather than in parallel.
/// </summary>
[CollectionDefinition(nameof(ApiFixture))]
public class ApiCollection : ICollectionFixture<ApiFixture>
{
}

/// <summary>
/// The API's own Program against the PostgreSQL of the README, with its content root in the test's
/// output folder, so that appsettings.dalririo is written there. Mail is read from what
/// EmailServiceStub logs in Development.
/// </summary>
public sealed class ApiFixture : WebApplicationFactory<Program>
{
    public const string Senha = "segredo";
    public const string UrlAplicacao = "http://localhost:8080";
    /// <summary>
    /// Taken from a new AdminOptions, so admin logins in tests depend on that class's default
    /// password.
    /// </summary>
    public static readonly string SenhaAdmin = new AdminOptions().Senha;

    private readonly string _conexao;

    public ApiFixture()
    {
        // Removed before the host is built, so settings saved by a previous run cannot override
        // this run's configuration.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "appsettings.dalririo"));
        // Reading Services builds and starts the server; the options bound there give the same
        // database the API uses.
        _conexao = Services.GetRequiredService<IOptions<BancoDadosOptions>>().Value.ToConnectionString();
        // Runs synchronously because a constructor cannot await; xUnit creates the fixture once
        // for the collection.
        Semear().GetAwaiter().GetResult();
    }

    public Correio Correio { get; } = new();

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // Makes the content root the output folder, so the API reads and writes its settings files
        // beside the test binaries.
        builder.UseContentRoot(AppContext.BaseDirectory);
        builder.ConfigureLogging(logging => logging.AddProvider(Correio));
    }

    public async Task<HttpResponseMessage> Enviar(HttpMethod metodo, string rota, object corpo = null, string token = null)
    {
        // Each route gets the "/v1/" prefix, so callers pass only "Conta/Login" and similar.
        var requisicao = new HttpRequestMessage(metodo, "/v1/" + rota);
        if (corpo != null) requisicao.Content = JsonContent.Create(corpo);
        if (token != null) requisicao.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return await CreateClient().SendAsync(requisicao);
    }

    public static async Task<JsonElement> Ler(HttpResponseMessage resposta)
    {
        return await resposta.Content.ReadFromJsonAsync<JsonElement>();
    }

    public async Task<string> Login(string cpf, string senha = Senha)
    {
        var resposta = await Enviar(HttpMethod.Post, "Conta/Login", new { cpf, senha });
        resposta.EnsureSuccessStatusCode();
        // Login responses wrap the JWT in a "data" property; a non-success status throws earlier,
        // at EnsureSuccessStatusCode.
        return (await Ler(resposta)).GetProperty("data").GetString();
    }

    public async Task<string> LoginAdmin(string senha = null)
    {
        var resposta = await Enviar(HttpMethod.Post, "Admin/Login", new { usuario = "admin", senha = senha ?? SenhaAdmin });
        resposta.EnsureSuccessStatusCode();
        return (await Ler(resposta)).GetProperty("data").GetString();
    }

    /// <summary>
    /// Waits until the configuration has reloaded what ConfigurationWriter wrote.
    /// </summary>
    public async Task EsperarConfiguracao(string chave, string valor)
    {
        var configuracao = Services.GetRequiredService<IConfiguration>();
        // Polls at most 100 times, 100 ms apart, which is about ten seconds, for the file-watcher
        // reload to show the value.
        for (var tentativa = 0; tentativa < 100 && configuracao[chave] != valor; tentativa++)
        {
            await Task.Delay(100);
        }

        // Fails with the last value read if the reload never arrived in time.
        Assert.Equal(valor, configuracao[chave]);
    }

    public async Task<long> Contar(string sql, params object[] valores)
    {
        await using var conexao = new NpgsqlConnection(_conexao);
        await conexao.OpenAsync();
        await using var comando = new NpgsqlCommand(sql, conexao);
        // Parameters carry no names, so Npgsql binds them in order to $1, $2 and so on.
        foreach (var valor in valores) comando.Parameters.Add(new NpgsqlParameter { Value = valor });
        // Convert.ToInt64 turns a null scalar into 0, so statements that return no row, such as
        // INSERT or TRUNCATE, also run through here.
        return Convert.ToInt64(await comando.ExecuteScalarAsync());
    }

    /// <summary>
    /// Reuses Contar and discards its count, which is 0 for statements with no result row.
    /// </summary>
    public Task Executar(string sql, params object[] valores) => Contar(sql, valores);

    private async Task Semear()
    {
        // CASCADE also clears rows in other tables that reference these, so every fixture starts
        // from the same data.
        await Executar("""TRUNCATE "APO216", "APO201", "FOL201", "FOL105", "FOL007", "EMP001", "APO900" CASCADE""");
        await Executar("""INSERT INTO "EMP001" ("CGE_COD_EMPR") VALUES ($1)""", 1);
        await Executar("""INSERT INTO "FOL007" ("CBO_COD_CBO", "CBO_SEQ_CBO", "CBO_COD_CBO_2000", "CBO_SEQ_CBO_2000", "CBO_DES_CBO") VALUES ($1, $2, $3, $4, $5)""", 1, 1, 252105, 0, "Analista");
        // The three location rows, with types D, E and S and codes 10, 20 and 30, match the
        // department, section and sector codes that InserirFuncionario gives every employee.
        await Executar("""INSERT INTO "FOL105" ("LOC_COD_EMP", "LOC_TPO_LOC", "LOC_COD_LOC", "LOC_DES_LOC") VALUES ($1, $2, $3, $4), ($1, $5, $6, $7), ($1, $8, $9, $10)""",
            1, "D", 10, "TI", "E", 20, "Seção", "S", 30, "Setor");
        // Login checks this version table; a login test deletes the row and then calls
        // InserirVersao again.
        await InserirVersao();
        // Employees 200 and 600 have no password, for the new-user flow. Employee 300 gets no
        // APO201 row and so may not punch. Tests that change passwords use 400, 500 and 600, which
        // keeps 100's password for the rest.
        await InserirFuncionario(100, 12345678909, "MARIA DA SILVA", "maria@example.com", Senha, true);
        await InserirFuncionario(200, 98765432100, "JOAO SOUZA", "joao@example.com", null, true);
        await InserirFuncionario(300, 11122233396, "ANA LIMA", "ana@example.com", Senha, false);
        await InserirFuncionario(400, 22233344405, "PEDRO ALVES", "pedro@example.com", Senha, true);
        await InserirFuncionario(500, 33344455506, "RITA DIAS", "rita@example.com", Senha, true);
        await InserirFuncionario(600, 44455566607, "LUCAS REIS", "lucas@example.com", null, true);
    }

    /// <summary>
    /// The date is stored as a yyyyMMdd decimal, as in the other legacy tables.
    /// </summary>
    public Task InserirVersao() => Executar("""INSERT INTO "APO900" ("VER_NUM_VERSAO", "VER_DT_VERSAO") VALUES ($1, $2)""", "1.0.0", 20260101);

    private async Task InserirFuncionario(long matricula, long cpf, string nome, string email, string senha, bool aplicativo)
    {
        string senhaCriptografada = null;
        // Hashes through the domain entity, so the stored value matches what the API compares on
        // login. A null password is stored as DBNull.
        if (senha != null)
        {
            var funcionario = new Funcionario();
            funcionario.AlterarSenha(senha);
            senhaCriptografada = funcionario.Senha;
        }

        // $1, which is 1, fills company, establishment, CBO code and CBO sequence. Admission and
        // birth dates are yyyyMMdd decimals, and 0 marks an empty dismissal date.
        await Executar("""
            INSERT INTO "FOL201" ("FUN_COD_EMP", "FUN_COD_EST", "FUN_COD_FUN", "FUN_NOME_FUN", "FUN_NUM_CPF", "FUN_NUM_PIS", "FUN_DT_ADM", "FUN_DT_DEM",
                                  "FUN_DT_NAS", "FUN_EMAIL_1", "FUN_SEN_WEB", "FUN_COD_DEP", "FUN_COD_SEC", "FUN_COD_SET", "FUN_COD_CBO", "FUN_SEQ_CBO")
            VALUES ($1, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $1, $1)
            """, 1, matricula, nome, cpf, 12345678901, 20200102, 0, 19900315, email, (object)senhaCriptografada ?? DBNull.Value, 10, 20, 30);
        // Only employees with an APO201 row flagged "S" for web and app use pass the punch
        // permission check.
        if (aplicativo)
        {
            await Executar("""INSERT INTO "APO201" ("DFU_COD_EMP", "DFU_COD_EST", "DFU_COD_FUN", "DFU_UTI_CVT_WEB", "DFU_UTI_APP") VALUES ($1, $1, $2, $3, $3)""", 1, matricula, "S");
        }
    }
}

/// <summary>
/// Keeps what EmailServiceStub logs: who the mail went to and its body.
/// </summary>
public sealed class Correio : ILoggerProvider, ILogger
{
    /// <summary>
    /// A concurrent queue, because log calls can come from request threads while the test reads.
    /// </summary>
    private readonly ConcurrentQueue<string> _mensagens = new();

    public int Quantidade => _mensagens.Count;

    public string Texto => string.Join("\n", _mensagens);

    /// <summary>
    /// The code of the last link to that path, as in "{UrlAplicacao}/#/conta/nova-senha/{code}".
    /// </summary>
    public string Codigo(string caminho)
    {
        // Takes the last 36-character GUID after the link prefix, since earlier tests leave older
        // links in the log. Last throws when no link to that path has been logged.
        var link = Regex.Matches(Texto, Regex.Escape($"{ApiFixture.UrlAplicacao}/#/conta/{caminho}/") + "([0-9a-f-]{36})").Last();
        return link.Groups[1].Value;
    }

    /// <summary>
    /// Only loggers whose category ends with EmailServiceStub write here. Every other category gets
    /// the no-op logger, so Quantidade counts mail only.
    /// </summary>
    public ILogger CreateLogger(string categoryName) => categoryName.EndsWith("EmailServiceStub") ? this : NullLogger.Instance;

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        => _mensagens.Enqueue(formatter(state, exception));

    public bool IsEnabled(LogLevel logLevel) => true;

    public IDisposable BeginScope<TState>(TState state) => null;

    public void Dispose()
    {
    }
}
