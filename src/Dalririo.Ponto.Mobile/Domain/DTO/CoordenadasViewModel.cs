/*
 * Latitude and longitude that MarcacaoRepository parses back from a punch's stored text.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class CoordenadasViewModel
{
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}
