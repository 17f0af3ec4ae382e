/*
 * Tests the punch routes, single and batched sync, the day's list and the log integration that
 * runs after a saved punch. Marcacao builds each request body with the hash the API checks, and
 * ContarMarcacoes looks in APO216 for the local date and HHmmss time that should have been stored.
 * Each test punches at minutes of its own, based on Dia, so the duplicate-minute rule never sees
 * another test's punch.
 */
using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using Dalririo.Ponto.Mobile.Options;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static Dalririo.Ponto.Mobile.Tests.ApiFixture;

namespace Dalririo.Ponto.Mobile.Tests;

/// <summary>
/// Jobs 11 to 13 and the integration that follows a saved punch. Each test punches at minutes of its
/// own, so that the duplicate-minute check meets only its own punches.
/// </summary>
[Collection(nameof(ApiFixture))]
public class MarcacaoTests
{
    private const string SaoPaulo = "America/Sao_Paulo";
    /// <summary>
    /// 12:00:30 UTC is 09:00:30 in São Paulo at offset -3, which is stored as the time 90030.
    /// </summary>
    private static readonly DateTime Dia = new(2026, 3, 10, 12, 0, 30, DateTimeKind.Utc);
    private readonly ApiFixture _api;

    public MarcacaoTests(ApiFixture api)
    {
        _api = api;
    }

    /// <summary>
    /// The hash is SHA-256, in lowercase hex, of the local time cut to the minute, the zone id and
    /// the whole-hour offset. For Dia the local time reads "…09:00:00", then the zone, then "-3".
    /// Passing a hash overrides this, which makes a tampered punch.
    /// </summary>
    private static object Marcacao(DateTime utc, string zona = SaoPaulo, string senha = Senha, long nsr = 1, string hash = null)
    {
        var fuso = TimeZoneInfo.FindSystemTimeZoneById(zona);
        var local = TimeZoneInfo.ConvertTimeFromUtc(utc, fuso);
        // The cast drops any fraction of an hour from the offset.
        var gmt = (int)fuso.GetUtcOffset(utc).TotalHours;
        hash ??= Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes($"{local:dd/MM/yyyy HH:mm:00}|{zona}|{gmt}")));
        return new { senha, gmt, coordenadas = new { latitude = -27.59, longitude = -48.55 }, dataHoraUtc = utc, timeZone = zona, hash, nsr };
    }

    /// <summary>
    /// Dates and times are matched as the yyyyMMdd and HHmmss decimals the legacy table stores.
    /// </summary>
    private Task<long> ContarMarcacoes(long matricula, decimal data, decimal hora)
        => _api.Contar("""SELECT count(*) FROM "APO216" WHERE "MCO_COD_FUN" = $1 AND "MCO_DT_BAT" = $2 AND "MCO_HOR_BAT" = $3""", matricula, data, hora);

    [Fact]
    public async Task Registrar_GravaAHoraLocal_ERecusaSenhaVaziaHashSenhaPermissaoEMinutoRepetido()
    {
        var token = await _api.Login("12345678909");

        // Each failing request is checked before the valid one, and the zero count afterwards
        // shows none of them stored a row.
        var vazia = await _api.Enviar(HttpMethod.Post, "Marcacao", Marcacao(Dia, senha: ""), token);
        Assert.Equal(HttpStatusCode.BadRequest, vazia.StatusCode);
        Assert.Equal("Campo Senha é obrigatório", (await Ler(vazia)).GetProperty("erros").GetProperty("Senha").GetString());

        var adulterada = await _api.Enviar(HttpMethod.Post, "Marcacao", Marcacao(Dia, hash: "0"), token);
        Assert.Equal(HttpStatusCode.BadRequest, adulterada.StatusCode);

        var errada = await _api.Enviar(HttpMethod.Post, "Marcacao", Marcacao(Dia, senha: "errada"), token);
        Assert.Equal(HttpStatusCode.Unauthorized, errada.StatusCode);
        Assert.Equal("Senha incorreta", (await Ler(errada)).GetProperty("message").GetString());

        // Employee 300 has no APO201 row, so it is refused.
        var semPermissao = await _api.Enviar(HttpMethod.Post, "Marcacao", Marcacao(Dia), await _api.Login("11122233396"));
        Assert.Equal(HttpStatusCode.Unauthorized, semPermissao.StatusCode);
        Assert.StartsWith("Registro de ponto não autorizado", (await Ler(semPermissao)).GetProperty("message").GetString());
        Assert.Equal(0, await ContarMarcacoes(100, 20260310, 090030));

        var resposta = await _api.Enviar(HttpMethod.Post, "Marcacao", Marcacao(Dia), token);
        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        Assert.Equal(1, await ContarMarcacoes(100, 20260310, 090030));

        // Fifteen seconds later falls in the same 09:00 minute, so the punch is refused even with
        // a new NSR.
        var repetida = await _api.Enviar(HttpMethod.Post, "Marcacao", Marcacao(Dia.AddSeconds(15), nsr: 2), token);
        Assert.False(repetida.IsSuccessStatusCode);
        Assert.Equal(0, await ContarMarcacoes(100, 20260310, 090045));
    }

    [Fact]
    public async Task Sincronizar_DevolveAsAdulteradasEGravaAsOutras()
    {
        // Minutes 10 and 11 after Dia; only the second has a bad hash.
        var marcacoes = new[] { Marcacao(Dia.AddMinutes(10), nsr: 10), Marcacao(Dia.AddMinutes(11), nsr: 11, hash: "0") };

        var resposta = await _api.Enviar(HttpMethod.Post, "Marcacao/Sincronizar", new { marcacoes }, await _api.Login("12345678909"));

        // The sync response lists only the rejected punches, each with its NSR and local time.
        var adulterada = Assert.Single((await Ler(resposta)).EnumerateArray());
        Assert.Equal(11, adulterada.GetProperty("nsr").GetInt64());
        Assert.Equal(new DateTime(2026, 3, 10, 9, 11, 30), adulterada.GetProperty("dataHora").GetDateTime());
        Assert.Equal(1, await ContarMarcacoes(100, 20260310, 091030));
        Assert.Equal(0, await ContarMarcacoes(100, 20260310, 091130));
    }

    [Fact]
    public async Task MarcacoesDoDia()
    {
        var token = await _api.Login("12345678909");
        var agora = DateTime.UtcNow;
        // Uses the current time and the machine's zone, so the punch falls on today's list. This
        // repeats the fixed minutes of no other test.
        await _api.Enviar(HttpMethod.Post, "Marcacao", Marcacao(agora, TimeZoneInfo.Local.Id), token);

        var marcacoes = (await Ler(await _api.Enviar(HttpMethod.Get, "Marcacao", token: token))).EnumerateArray().ToList();
        var semToken = await _api.Enviar(HttpMethod.Get, "Marcacao");

        // The stored time has no fraction of a second, so the expected local time drops the ticks
        // below a second.
        var marcacao = Assert.Single(marcacoes, m => m.GetProperty("dataHora").GetDateTime() == agora.ToLocalTime().AddTicks(-(agora.Ticks % TimeSpan.TicksPerSecond)));
        Assert.False(marcacao.GetProperty("status").GetBoolean());
        Assert.Equal(-27.59, marcacao.GetProperty("coordenadas").GetProperty("latitude").GetDouble());
        Assert.Equal(-48.55, marcacao.GetProperty("coordenadas").GetProperty("longitude").GetDouble());
        Assert.Equal(HttpStatusCode.Unauthorized, semToken.StatusCode);
    }

    [Fact]
    public async Task Integracao_RecebeOsParametrosDoBanco_SalvoNoDalririoCloud()
    {
        // The log folder "logs" matches the localGravacaoLog value that the configuration test
        // reads.
        var log = Path.Combine("logs", $"COLETA_QUIOSQUE{DateTime.Now:yyyyMMdd}.LOG");
        // Only lines added after this count are checked, because earlier punches may have written
        // to the same daily file.
        var linhas = File.Exists(log) ? File.ReadAllLines(log).Length : 0;

        // Minutes 20 and 21 are used so that this test repeats no other test's minute.
        var resposta = await _api.Enviar(HttpMethod.Post, "Marcacao", Marcacao(Dia.AddMinutes(20)), await _api.Login("12345678909"));

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        // One integration line is written for each saved punch, and its fields come from the
        // database settings.
        Assert.Equal(@"integrador\|55432|", File.ReadAllLines(log).Skip(linhas).Single());

        // A second host with DalririoCloud set to true. The check below expects that punch to add
        // no log line.
        using var nuvem = _api.WithWebHostBuilder(builder => builder.ConfigureTestServices(services =>
            services.PostConfigure<IntegracaoOptions>(options => options.DalririoCloud = true)));
        var client = nuvem.CreateClient();
        client.DefaultRequestHeaders.Authorization = new("Bearer", await _api.Login("12345678909"));
        var naNuvem = await client.PostAsJsonAsync("/v1/Marcacao", Marcacao(Dia.AddMinutes(21)));

        Assert.Equal(HttpStatusCode.OK, naNuvem.StatusCode);
        Assert.Equal(linhas + 1, File.ReadAllLines(log).Length);
    }
}
