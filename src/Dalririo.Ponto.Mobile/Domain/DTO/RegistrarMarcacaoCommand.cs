/*
 * Single-punch request with no response; unlike MarcacaoCommand it carries Senha and lacks
 * Timestamp, Speed and the offline flag.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class RegistrarMarcacaoCommand : IRequest
{
    public string? Senha { get; set; }
    public int Gmt { get; set; }
    public CoordenadasCommand Coordenadas { get; set; }
    public DateTime DataHoraUtc { get; set; }
    public string TimeZone { get; set; }
    public string Hash { get; set; }
    public long Nsr { get; set; }
}
