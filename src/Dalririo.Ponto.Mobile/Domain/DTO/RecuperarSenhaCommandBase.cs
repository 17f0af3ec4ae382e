/*
 * Shared shape for the reset requests: NovaSenha is public, and Code is set only through SetCode.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class RecuperarSenhaCommandBase
{
    public string? NovaSenha { get; set; }
    internal string? Code { get; private set; }

    public void SetCode(string? code)
    {
        Code = code;
    }
}
