/*
 * Version number and date with get-only properties and no setters here.
 */
namespace Dalririo.Ponto.Mobile.Domain.Entities;
public class VersaoPonto
{
    public const string NomeTabela = "APO900";
    public VersaoPonto()
    {
        
    }

    public string NumeroVersao { get; }
    public DateTime DataVersao { get; }
}
