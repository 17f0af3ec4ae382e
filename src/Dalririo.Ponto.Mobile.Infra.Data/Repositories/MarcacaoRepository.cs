/*
 * Reads and adds one employee's punches (Marcacao), matched through the shared DoFuncionario
 * filter. The day query returns punches sorted by time, with date and time joined and the stored
 * coordinates parsed back. The duplicate check looks for a punch in the same minute after shifting
 * the input by gmt hours. Adicionar only stages the entity; saving is left to a commit.
 */
using System.Globalization;
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
using Dalririo.Ponto.Mobile.Infra.Data.Context;
using Microsoft.EntityFrameworkCore;

namespace Dalririo.Ponto.Mobile.Infra.Data.Repositories
{
    public class MarcacaoRepository : IMarcacaoRepository
    {
        private readonly DalririoPontoMobileContext _context;

        public MarcacaoRepository(DalririoPontoMobileContext context)
        {
            _context = context;
        }

        public async Task<List<MarcacaoViewModel>> BuscarMarcacoesDia(long empresaId, long estabelecimentoId, long funcionarioId, DateTime dia, CancellationToken cancellationToken)
        {
            // dia.Date drops the time part, so the match is on the stored date alone.
            var marcacoes = await _context.Set<Marcacao>()
                .DoFuncionario(empresaId, estabelecimentoId, funcionarioId)
                .Where(m => m.Data == dia.Date)
                .OrderBy(m => m.Hora)
                .AsNoTracking()
                .ToListAsync(cancellationToken);

            // The mapping runs in memory after ToListAsync, so LerCoordenadas need not translate
            // to SQL; Data plus Hora rebuilds the full moment.
            return marcacoes.Select(m => new MarcacaoViewModel
            {
                DataHora = m.Data + m.Hora,
                Status = m.Coletada,
                Coordenadas = LerCoordenadas(m.Geolocalizacao)
            }).ToList();
        }

        public void Adicionar(Marcacao marcacao)
        {
            _context.Add(marcacao);
        }

        public Task<bool> ValidarMarcacaoExistenteAsync(long empresaId, long estabelecimentoId, long funcionarioId, DateTime dataHora, int gmt = -3, CancellationToken cancellationToken = default)
        {
            // The input is shifted by gmt hours, -3 by default; for example, 15:42:30 becomes
            // 12:42:30 on the same date.
            var local = dataHora.AddHours(gmt);
            // Seconds are dropped, so the range is 12:42:00 to 12:42:59, and any punch in that
            // minute counts as existing.
            var inicio = new TimeSpan(local.Hour, local.Minute, 0);
            var fim = inicio.Add(TimeSpan.FromSeconds(59));

            return _context.Set<Marcacao>()
                .DoFuncionario(empresaId, estabelecimentoId, funcionarioId)
                .AnyAsync(m => m.Data == local.Date && m.Hora >= inicio && m.Hora <= fim, cancellationToken);
        }

        /// <summary>
        /// Reads back the "latitude,longitude" text that CoordenadasCommand.ToString() stored.
        /// </summary>
        private static CoordenadasViewModel LerCoordenadas(string geolocalizacao)
        {
            // Null or text without exactly one comma gives null coordinates; a part that is not a
            // number makes double.Parse throw.
            var partes = geolocalizacao?.Split(',');
            if (partes is not { Length: 2 })
            {
                return null;
            }

            return new CoordenadasViewModel
            {
                Latitude = double.Parse(partes[0], CultureInfo.InvariantCulture),
                Longitude = double.Parse(partes[1], CultureInfo.InvariantCulture)
            };
        }
    }
}
