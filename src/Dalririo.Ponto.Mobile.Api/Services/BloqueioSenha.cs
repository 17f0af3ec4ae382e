/*
 * Tracks failed login attempts for one user and turns them into a timed lockout.
 * AdicionarTentativa counts an attempt and, from the third on, restarts the lock clock.
 * TempoRestante derives the wait from the count and that clock, Bloqueado and ThrowIfBloqueado
 * read it, and ResetarBloqueio clears the count after a successful login.
 */
using System;
using System.Diagnostics;
using System.Text;
using Dalririo.Ponto.Mobile.Domain.Exceptions;

namespace Dalririo.Ponto.Mobile.Api.Services
{
    internal sealed class BloqueioSenha
    {
        private const int QuantidadeTentativasMaxima = 3;

        internal BloqueioSenha()
        {
        }

        public DateTime DataBloqueio { get; private set; }
        public int QuantidadeTentativas { get; private set; }

        public TimeSpan TempoRestante
        {
            get
            {
                // The wait grows with the count: 3 gives 30 s, 4 gives 1 min and 5 gives 2 min.
                // From 6 on it doubles from 5 min, so 7 gives 10 min and 8 gives 20 min. Fewer
                // than 3 gives zero, which means not blocked.
                var tempoBloqueio = QuantidadeTentativas switch
                {
                    3 => TimeSpan.FromSeconds(30),
                    4 => TimeSpan.FromMinutes(1),
                    5 => TimeSpan.FromMinutes(2),
                    var x when x >= 6 => TimeSpan.FromMinutes(5 * Math.Pow(2, x - 6)),
                    _ => TimeSpan.Zero
                };

                var fimDesbloqueio = DataBloqueio.Add(tempoBloqueio);

                // DataBloqueio is local time, so it is compared with DateTime.Now, and an expired
                // lock yields zero rather than a negative span.
                if (fimDesbloqueio <= DateTime.Now)
                {
                    return TimeSpan.Zero;
                }

                return fimDesbloqueio - DateTime.Now;
            }
        }

        public bool Bloqueado => TempoRestante != TimeSpan.Zero;

        public void AdicionarTentativa()
        {
            Debug.Assert(!Bloqueado, "Usuário está bloqueado, nenhuma nova tentativa deve ser permitida");

            QuantidadeTentativas++;

            if (QuantidadeTentativas >= QuantidadeTentativasMaxima)
            {
                DataBloqueio = DateTime.Now;
            }
        }

        public void ResetarBloqueio()
        {
            // Only the count is cleared. The old DataBloqueio has no effect, because a count below
            // 3 gives a zero wait.
            QuantidadeTentativas = 0;
        }

        public void ThrowIfBloqueado()
        {
            if (Bloqueado)
            {
                throw new UnauthorizedException($"Usuário bloqueado por tentativas de acesso. Tente novamente em {FormatarTempoRestante()}");
            }
        }

        private string FormatarTempoRestante()
        {
            var sb = new StringBuilder();
            // Each part reads TempoRestante again, so the clock moves between reads. For example,
            // 1 min 5 s prints "1m 5s", and less than one second appends nothing.
            if (TempoRestante.TotalHours >= 1)
            {
                sb.Append($"{Math.Floor(TempoRestante.TotalHours)}h ");
            }

            if (TempoRestante.Minutes > 0)
            {
                sb.Append($"{TempoRestante.Minutes}m ");
            }

            if (TempoRestante.Seconds > 0)
            {
                sb.Append($"{TempoRestante.Seconds}s");
            }

            return sb.ToString();
        }
    }
}
