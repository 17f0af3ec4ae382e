// Stand-in for DalririoFramework.CrossCutting.Criptografia, the maker's framework: a reversible AES
// cipher keyed by the key string, deterministic so that equal texts encrypt alike.
using System.Security.Cryptography;
using System.Text;

namespace DalririoFramework.CrossCutting.Criptografia
{
    public static class Criptografia
    {
        public static string Criptografar(this string text, string key)
        {
            if (string.IsNullOrEmpty(text)) return text;
            using var aes = CriarAes(key);
            var bytes = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(aes.EncryptCbc(bytes, aes.IV));
        }

        public static string Descriptografar(this string text, string key)
        {
            if (string.IsNullOrEmpty(text)) return text;
            using var aes = CriarAes(key);
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), aes.IV));
        }

        public static Stream Criptografar(this Stream stream, string key, bool leaveOpen)
        {
            using var aes = CriarAes(key);
            return new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write, leaveOpen);
        }

        public static Stream Descriptografar(this Stream stream, string key, bool leaveOpen)
        {
            using var aes = CriarAes(key);
            return new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Read, leaveOpen);
        }

        private static Aes CriarAes(string key)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            var aes = Aes.Create();
            aes.Key = hash;
            aes.IV = hash[..16];
            return aes;
        }
    }
}
