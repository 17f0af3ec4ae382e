/*
 * Abstract base with get-only properties and no setters in this code; Departamento, Setor and
 * Secao add nothing and share NomeTabela.
 */
using System.Diagnostics.CodeAnalysis;

namespace Dalririo.Ponto.Mobile.Domain.Entities;
public abstract class Local
{
    public const string NomeTabela = "FOL105";

    [ExcludeFromCodeCoverage]
    protected Local()
    {

    }

    public long EmpresaId { get; }
    public long Codigo { get; }
    public string Descricao { get; }
}

public class Departamento : Local
{

}

public class Setor : Local
{

}

public class Secao : Local
{

}
