/*
 * Custom claim type names; at login, ContaHandler stores EmpresaId, EstabelecimentoId, Matricula
 * and Pis values under these.
 */
namespace Dalririo.Ponto.Mobile.Domain.Enumerators
{
    public sealed class DalririoClaimTypes
    {
        public const string EmpresaId = nameof(EmpresaId);
        public const string EstabelecimentoId = nameof(EstabelecimentoId);
        public const string Matricula = nameof(Matricula);
        public const string Pis = "PIS";
    }
}
