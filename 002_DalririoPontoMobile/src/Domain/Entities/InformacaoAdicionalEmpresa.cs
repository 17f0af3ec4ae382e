namespace Dalririo.Ponto.Mobile.Domain.Entities
{
    public class InformacaoAdicionalEmpresa
    {
        public const string NomeTabela = "EMP002";
        public Empresa Empresa { get; }
        public string RazaoSocial { get; }
    }
}
