/*
 * Item of SincronizarMarcacoesCommand.Marcacoes and not a request itself; unlike
 * RegistrarMarcacaoCommand it adds Timestamp, Speed and the isOffline flag.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class MarcacaoCommand
{
    public int Gmt { get; set; }
    public CoordenadasCommand Coordenadas { get; set; }
    public decimal Timestamp { get; set; }
    public DateTime DataHoraUtc { get; set; }
    public string TimeZone { get; set; }
    public string Hash { get; set; }
    public long Nsr { get; set; }
    public bool isOffline { get; set; }
    public decimal Speed { get; set; }
}
