using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Dalririo.Ponto.Mobile.Domain.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// "maria" becomes "Maria", in the current culture's rules.
    /// </summary>
    public static string ToTitleCase(this string text)
    {
        return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text);
    }

    /// <summary>
    /// SHA-256 of the UTF-8 text as lowercase hex, as the app computes the hash of a punch.
    /// </summary>
    public static string ToHash(this string text)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
    }
}
