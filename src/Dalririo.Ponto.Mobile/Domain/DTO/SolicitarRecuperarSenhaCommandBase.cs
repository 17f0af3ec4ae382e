/*
 * Shared shape for reset requests, holding only a nullable Email.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;
public class SolicitarRecuperarSenhaCommandBase
{
    public string? Email { get; set; }
}
