/*
 * One entry in the BuscarMarcacoesDiaCommand response, with time, status and coordinates.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class MarcacaoViewModel
{
    public DateTime DataHora { get; set; }
    public bool Status { get; set; }
    public CoordenadasViewModel Coordenadas { get; set; }

}
