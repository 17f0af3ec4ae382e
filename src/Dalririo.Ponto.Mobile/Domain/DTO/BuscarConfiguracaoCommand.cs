/*
 * Defines a MediatR request that takes no input and is answered with a ConfiguracaoViewModel,
 * together with the view model's section types. The root model holds an admin e-mail plus one
 * database, integration, e-mail and base-URL section. Each section type has two constructors: a
 * parameterless one, and one that copies every value from the matching options object into
 * settable properties. A handler can therefore build the response by wrapping each options object
 * in its section type.
 */
using Dalririo.Ponto.Mobile.Options;
using MediatR;
using System.Diagnostics.CodeAnalysis;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

/// <summary>
/// Returns the current configuration as a view model with no input.
/// </summary>
public class BuscarConfiguracaoCommand : IRequest<ConfiguracaoViewModel>
{
}

/// <summary>
/// Nested sections start as empty instances, so they are never null on a fresh object.
/// </summary>
public class ConfiguracaoViewModel
{
    /// <summary>
    /// EmailAdmin is the only root value not grouped in a section, and it starts null on a fresh
    /// object.
    /// </summary>
    public string? EmailAdmin { get; set; }
    public ConfiguracaoBancoDadosViewModel BancoDados { get; set; } = new();
    public ConfiguracaoIntegracaoViewModel Integracao { get; set; } = new();
    public ConfiguracaoEmailViewModel Email { get; set; } = new();
    public ConfiguracaoUrlViewModel BaseUrl { get; set; } = new();

}

/// <summary>
/// Database section: only the seven values listed in the options constructor are copied from
/// BancoDadosOptions.
/// </summary>
public class ConfiguracaoBancoDadosViewModel
{
    public ConfiguracaoBancoDadosViewModel()
    {
    }

    /// <summary>
    /// No null check is made, so passing null throws NullReferenceException at the first
    /// assignment.
    /// </summary>
    public ConfiguracaoBancoDadosViewModel(BancoDadosOptions bancoDadosOptions)
    {
        Endereco = bancoDadosOptions.Endereco;
        Nome = bancoDadosOptions.Nome;
        Usuario = bancoDadosOptions.Usuario;
        Senha = bancoDadosOptions.Senha;
        Porta = bancoDadosOptions.Porta;
        Tipo = bancoDadosOptions.Tipo;
        Odbc = bancoDadosOptions.Odbc;
    }

    public string? Endereco { get; set; }
    public string? Nome { get; set; }
    public string? Usuario { get; set; }
    public string? Senha { get; set; }
    /// <summary>
    /// Porta is a non-nullable int, so an instance built with the parameterless constructor holds 0
    /// until it is set.
    /// </summary>
    public int Porta { get; set; }
    public string? Tipo { get; set; }
    public string? Odbc { get; set; }
}

/// <summary>
/// E-mail section: six values are copied from EmailOptions. On the parameterless path, Ssl starts
/// false and Porta starts 0.
/// </summary>
public class ConfiguracaoEmailViewModel
{
    public ConfiguracaoEmailViewModel()
    {
    }

    /// <summary>
    /// Reads emailOptions directly, so a null argument fails with NullReferenceException at the
    /// first assignment.
    /// </summary>
    public ConfiguracaoEmailViewModel(EmailOptions emailOptions)
    {
        Endereco = emailOptions.Endereco;
        Usuario = emailOptions.Usuario;
        Senha = emailOptions.Senha;
        Smtp = emailOptions.Smtp;
        Porta = emailOptions.Porta;
        Ssl = emailOptions.Ssl;
    }

    public string? Endereco { get; set; }
    public string? Usuario { get; set; }
    public string? Senha { get; set; }
    public string? Smtp { get; set; }
    public int Porta { get; set; }
    public bool Ssl { get; set; }
}

public class ConfiguracaoIntegracaoViewModel
{
    public ConfiguracaoIntegracaoViewModel()
    {
    }

    /// <summary>
    /// Copies the integration options into a bindable shape; the parameterless constructor exists
    /// for deserialization.
    /// </summary>
    public ConfiguracaoIntegracaoViewModel(IntegracaoOptions integracaoOptions)
    {
        GravarLog = integracaoOptions.GravarLog;
        LocalGravacaoLog = integracaoOptions.LocalGravacaoLog;
        LocalInstalacao = integracaoOptions.LocalInstalacao;
        DalririoCloud = integracaoOptions.DalririoCloud;
    }

    public bool GravarLog { get; set; }
    public string? LocalGravacaoLog { get; set; }
    public string? LocalInstalacao { get; set; }
    public bool DalririoCloud { get; set; }
}

public class ConfiguracaoUrlViewModel
{
    public ConfiguracaoUrlViewModel()
    { 
    }
    /// <summary>
    /// Copies both URLs from the options; later changes to the options are not reflected.
    /// </summary>
    public ConfiguracaoUrlViewModel(BaseUrlOptions baseUrlOptions)
    {
        UrlApi = baseUrlOptions.UrlApi;
        UrlAplicacao = baseUrlOptions.UrlAplicacao;
    }

    public string? UrlApi { get; set; }
    public string? UrlAplicacao { get; set; }
}
