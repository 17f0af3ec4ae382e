/*
 * Version number and date with public setters.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;
public class VersaoPontoViewModel
{
    public string NumeroVersao { get; set; }
    public DateTime DataVersao { get; set; }
}
