/*
 * Immutable pair of char flags, set only through the constructor; any char is accepted, and
 * nothing here limits the values to a fixed set.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class FuncionarioConfiguracaoViewModel
{
    public FuncionarioConfiguracaoViewModel(char utilizaColetorVirtualWeb, char utilizaAplicativo)
    {
        UtilizaColetorVirtualWeb = utilizaColetorVirtualWeb;
        UtilizaAplicativo = utilizaAplicativo;
    }

    public char UtilizaColetorVirtualWeb { get; }
    public char UtilizaAplicativo { get; }
}
