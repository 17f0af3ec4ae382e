/*
 * Keeps, per user id, the lockout tracker and the optional password-recovery record that
 * UsuarioDbContext stores with the user.
 */
namespace Dalririo.Ponto.Mobile.Api.Services
{
    internal sealed class Usuario
    {
        public BloqueioSenha BloqueioSenha { get; } = new();
        public Usuario(string id)
        {
            Id = id;
        }
        
        // EF
        private Usuario()
        {
            Id = null!;
        }

        public string Id { get; set; } 
        public RecuperacaoSenha? RecuperacaoSenha { get; set; }

        
    }
}
