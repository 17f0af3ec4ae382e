/*
 * An immutable pair of a recovery token and its expiry moment; only the constructor sets them.
 */
namespace Dalririo.Ponto.Mobile.Api.Services
{
    using System;

    internal sealed class RecuperacaoSenha
    {
        public RecuperacaoSenha(DateTime dataExpiracaoToken, string token)
        {
            DataExpiracaoToken = dataExpiracaoToken;
            Token = token;
        }

        public DateTime DataExpiracaoToken { get; private set; }
        public string Token { get; private set; }
    }
}
