/*
 * Company configuration record keyed by EmpresaId, holding three start and end date ranges (Ponto,
 * Quiosque, Supervisor) of the nested PeriodoConfiguracao type; every other member is read-only.
 */
using System;

namespace Dalririo.Ponto.Mobile.Domain.Entities
{
    public class ConfiguracaoEmpresa
    {
        public const string NomeTabela = "APO101";

        private ConfiguracaoEmpresa() { }

        public long EmpresaId { get; set; }
        public Empresa Empresa { get; }

        public PeriodoConfiguracao Ponto { get; }
        public PeriodoConfiguracao Quiosque { get; }
        public PeriodoConfiguracao Supervisor { get; }

        public class PeriodoConfiguracao
        {
            public DateTime DataInicio { get; }
            public DateTime DataFim { get; }
        }
    }
}
