using System.Globalization;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

/// <summary>
/// ToString() is the text stored in Marcacao.Geolocalizacao, "latitude,longitude".
/// </summary>
public class CoordenadasCommand
{
    public double Latitude { get; set; }
    public double Longitude { get; set; }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude);
    }
}
