/*
 * Builds a provider-neutral connection string from the database options.
 */
using System.Data.Common;

namespace Dalririo.Ponto.Mobile.Options.Extensions;

public static class BancoDadosOptionsExtensions
{
    /// <summary>
    /// Connection string for PostgreSQL and MySQL alike; EnderecoCompleto may hold "host:port".
    /// </summary>
    public static string ToConnectionString(this BancoDadosOptions options)
    {
        // For example, "db:5433" gives Server=db and Port=5433; with no colon no Port is set.
        var endereco = options.EnderecoCompleto.Split(':');
        var builder = new DbConnectionStringBuilder
        {
            ["Server"] = endereco[0],
            ["Database"] = options.Nome,
            ["User Id"] = options.Usuario,
            ["Password"] = options.Senha
        };

        if (endereco.Length > 1)
        {
            // ^1 takes the last part, so "a:b:c" gives Server=a and Port=c.
            builder["Port"] = endereco[^1];
        }

        return builder.ConnectionString;
    }
}
