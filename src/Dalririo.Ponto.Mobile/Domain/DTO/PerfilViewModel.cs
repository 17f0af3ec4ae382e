/*
 * Immutable employee profile: every value comes through the constructor and is exposed as a
 * get-only property.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class PerfilViewModel
{
    /// <summary>
    /// Arguments are positional and their order differs from the property order: cpf comes before
    /// dataNascimento and matricula comes last, so a swapped string or DateTime argument still
    /// compiles and silently lands in the wrong property.
    /// </summary>
    public PerfilViewModel(string nome, string departamento, string funcao, DateTime dataAdmissao,
        string pis, string email, string cpf, DateTime dataNascimento, long matricula)
    {
        Nome = nome;
        Departamento = departamento;
        Funcao = funcao;
        DataAdmissao = dataAdmissao;
        Pis = pis;
        Email = email;
        DataNascimento = dataNascimento;
        Cpf = cpf;
        Matricula = matricula;
    }

    public string Nome { get; }
    public long Matricula { get; }
    public string Departamento { get; }
    public string Funcao { get; }
    public DateTime DataAdmissao { get; }
    public DateTime DataNascimento { get; }
    public string Cpf { get; }
    public string Pis { get; }
    public string Email { get; }
}
