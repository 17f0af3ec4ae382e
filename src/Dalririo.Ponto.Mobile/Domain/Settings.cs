using System.Security.Cryptography;
using System.Text;

namespace Dalririo.Ponto.Mobile.Domain
{
    /// <summary>
    /// Classe estática com chaves de configuração da aplicação.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Chave para criptografar a senha do usuário no banco de dados.
        /// </summary>
        public const string Key = "<JWT_KEY_PLACEHOLDER>";
        
        /// <summary>
        /// Chave para validar a chave de descriptografar login do banco de dados.
        /// </summary>
        public const string KeyIni = "<INI_KEY_PLACEHOLDER>";

        /// <summary>
        /// Derives a key from a password with PBKDF2 (Rfc2898DeriveBytes), a fixed salt and 300
        /// iterations; the same password always gives the same bytes.
        /// </summary>
        public static byte[] CreateKey(string password, int keyBytes = 32)
        {
            const int iterations = 300;
            var keyGenerator = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes("<SALT_PLACEHOLDER>"), iterations);
            // keyBytes defaults to 32, that is 256 bits.
            return keyGenerator.GetBytes(keyBytes);
        }

        /// <summary>
        /// Derived once when Settings is first used and shared by every caller.
        /// </summary>
        public static readonly byte[] JwtKey = CreateKey(Key);
    }
}
