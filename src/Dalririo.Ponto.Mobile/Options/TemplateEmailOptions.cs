using Dalririo.Ponto.Mobile.Domain.Resources;

namespace Dalririo.Ponto.Mobile.Options;

/// <summary>
/// Opções para configurar os templates de e-mail.
/// </summary>
public class TemplateEmailOptions
{
    /// <summary>
    /// Section name for these options; AddMailTemplate configures them through a delegate.
    /// </summary>
    public const string TemplateEmail = nameof(TemplateEmail);
    
    /// <summary>
    /// Backing fields stay null until set, so each getter can tell an unset value from a set one.
    /// </summary>
    private string? _esqueciSenha;
    private string? _novoUsuario;
    private string? _emailTesteConfiguracao;
    private string? _baseURL;

    /// <summary>
    /// Template de Esqueci minha senha
    /// </summary>
    public string EsqueciSenha
    {
        // Reading an unset template throws InvalidOperationException, so the template constructor
        // fails when it is resolved.
        get => _esqueciSenha ?? throw new System.InvalidOperationException(Strings.AplicacaoNaoConfigurada);
        set => _esqueciSenha = value;
    }

    /// <summary>
    /// Template de assinatura de novo usuário
    /// </summary>
    public string NovoUsuario
    {
        get => _novoUsuario ?? throw new System.InvalidOperationException(Strings.AplicacaoNaoConfigurada);
        set => _novoUsuario = value;
    }
    
    /// <summary>
    /// E-Mail de teste de configuração
    /// </summary>
    public string EmailTesteConfiguracao
    {
        // Read by TesteConfiguracaoMailTemplate; a missing value makes its resolution throw.
        get => _emailTesteConfiguracao ?? throw new System.InvalidOperationException(Strings.AplicacaoNaoConfigurada);
        set => _emailTesteConfiguracao = value;
    }

    /// <summary>
    /// Base URL configuração em AppSettings.json usado na montagem do logo
    /// </summary>
    public string BaseURL
    {
        // Unlike the three templates above, no template shown here reads this value.
        get => _baseURL ?? throw new System.InvalidOperationException(Strings.AplicacaoNaoConfigurada);
        set => _baseURL = value;
    }
}
