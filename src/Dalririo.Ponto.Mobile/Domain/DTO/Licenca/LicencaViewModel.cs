/*
 * License data with init-only properties, set only in object initializers.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO.Licenca;
public class LicencaViewModel
{
    public string LicenciadoPara { get; init; }
    public int NumeroSerie { get; init; }
    public long NumeroInscricao { get; init; }
}
