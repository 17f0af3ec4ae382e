/*
 * Per-employee single-character flags UtilizaColetorVirtualWeb and UtilizaAplicativo, linked to
 * their Funcionario.
 */
namespace Dalririo.Ponto.Mobile.Domain.Entities
{
    public class FuncionarioConfiguracao
    {
        public const string NomeTabela = "APO201";
        public Funcionario Funcionario { get; }
        public char UtilizaColetorVirtualWeb { get; }
        public char UtilizaAplicativo { get; }
    }
}
