/*
 * Values are 0 and 1, so an unset field defaults to Cpf.
 */
namespace Dalririo.Ponto.Mobile.Domain.Enumerators;

public enum TipoInscricao
{
    Cpf,
    Cnpj
}
