/*
 * Notification whose only mutable state is Status, changed solely through AlterarStatus.
 */
using System.Diagnostics.CodeAnalysis;

namespace Dalririo.Ponto.Mobile.Domain.Entities;

public class Notificacao
{
    public const string NomeTabela = "NOTIFICACAO";
    public int Id { get; }
    public Funcionario Funcionario { get; }
    public string Titulo { get; }
    public string Descricao { get; }
    public DateTime DataHoraCadastro { get; }
    public DateTime? DataHoraLeitura { get; }
    public bool Status { get; private set; }

    /// <summary>
    /// Flips the flag rather than setting it, so two calls restore the original value.
    /// </summary>
    public void AlterarStatus() => Status = !Status;
    [ExcludeFromCodeCoverage]
    public Notificacao()
    {
        
    }
}
