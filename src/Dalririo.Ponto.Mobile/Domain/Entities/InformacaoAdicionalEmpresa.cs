/*
 * Extra company data holding RazaoSocial for the Empresa identified by EmpresaId.
 */
namespace Dalririo.Ponto.Mobile.Domain.Entities
{
    public class InformacaoAdicionalEmpresa
    {
        public const string NomeTabela = "EMP002";
        public long EmpresaId { get; }
        public Empresa Empresa { get; }
        public string RazaoSocial { get; }
    }
}
