namespace Dalririo.Ponto.Mobile.Options;

/// <summary>
/// Bound from the "BaseUrl" section; both URLs may be null.
/// </summary>
public class BaseUrlOptions
{
    public const string BaseUrl = nameof(BaseUrl);

    /// <summary>
    /// URL que será utilizada para gerar links na api.
    /// </summary>
    public string? UrlApi { get; set; }

    /// <summary>
    /// URL que será utilizada para gerar links dentro da aplicações
    /// </summary>
    public string? UrlAplicacao { get; set; }
}
