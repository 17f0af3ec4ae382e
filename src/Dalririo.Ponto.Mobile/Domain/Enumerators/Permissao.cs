/*
 * Char-backed enum, so casting a value to char gives 'N' or 'S'.
 */
namespace Dalririo.Ponto.Mobile.Domain.Enumerators;

public enum Permissao
{
    Nao = 'N',
    Sim = 'S'
}
