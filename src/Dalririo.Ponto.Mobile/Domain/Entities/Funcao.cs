/*
 * Job role record whose ToString shows the CodigoCbo2000 and SequenciaCbo2000 pair, not Codigo and
 * Sequencia.
 */
namespace Dalririo.Ponto.Mobile.Domain.Entities
{
    public class Funcao
    {
        public const string NomeTabela = "FOL007";

        public long Codigo { get; }
        public int Sequencia { get; }

        public long CodigoCbo2000 { get; }
        public int SequenciaCbo2000 { get; }

        public string Descricao { get; }

        public override string ToString()
        {
            // E.g. 25435 and 5 give 25435-05.
            return string.Format("{0:00000}-{1:00}", CodigoCbo2000, SequenciaCbo2000);
        }

    }
}
