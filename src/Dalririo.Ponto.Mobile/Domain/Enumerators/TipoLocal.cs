/*
 * Char-backed enum, so casting a value to char gives its one-letter code.
 */
namespace Dalririo.Ponto.Mobile.Domain.Enumerators;

public enum TipoLocal
{
    Setor = 'S',
    Secao = 'E',
    Departamento = 'D',
    Sit = 'T'
}
