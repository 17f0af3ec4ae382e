/*
 * Response item of SincronizarMarcacoesCommand pairing an Nsr with DataHora.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class MarcacaoAdulteradaViewModel
{
    public long Nsr { get; set; }
    public DateTime DataHora { get; set; }
}
