/*
 * Punch record whose public constructor takes only the employee and the instant. Cracha,
 * NumeroFabricacaoRelogio and Nsr stay settable afterwards, and Geolocalizacao and Gmt are
 * init-only and default to empty.
 */
using System.Diagnostics.CodeAnalysis;

namespace Dalririo.Ponto.Mobile.Domain.Entities;
public class Marcacao
{
    public const string NomeTabela = "APO216";

    [ExcludeFromCodeCoverage]
    private Marcacao()
    {
        
    }

    /// <summary>
    /// Splits the instant into its parts: a value at 14:30:15 gives Data with the time zeroed and
    /// Hora of 14:30:15.
    /// </summary>
    public Marcacao(Funcionario funcionario, DateTime dataHora)
    {
        Funcionario = funcionario;
        Data = dataHora.Date;
        Hora = dataHora.TimeOfDay;
    }

    public Funcionario Funcionario { get; }
    public long FuncaoRelogio { get; }
    public long SequenciaMovimento { get; }
    public bool Coletada { get; }
    public bool Alocada { get; }

    public DateTime Data { get; private set; }
    public TimeSpan Hora { get; private set; }

    /// <summary>
    /// These origin and type codes are fixed by initializers and cannot change afterwards.
    /// </summary>
    public char OrigemBatida { get; } = 'A';
    public char OrigemMovimento { get; } = 'A';
    public char TipoMovimento { get; } = 'P';
    public long Cracha { get; set; }
    public long NumeroFabricacaoRelogio { get; set; }
    public long Nsr { get; set; }
    public string Geolocalizacao { get; init; } = string.Empty;
    public string Gmt { get; init; } = string.Empty;
    
}
