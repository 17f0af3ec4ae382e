/*
 * Mutable license record with licensee name, serial number and registration number, all settable.
 */
namespace Dalririo.Ponto.Mobile.Domain.Entities
{
    public class Licenca
    {
        public const string NomeTabela = "APO902";
        public string LicenciadoPara { get; set; }
        public int NumeroSerie { get; set; }
        public long NumeroInscricao { get; set; }
    }
}
