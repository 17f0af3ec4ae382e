/*
 * HTTP 400 exception; MarcacaoHandler throws it when a punch hash mismatches.
 */
using System.Net;

namespace Dalririo.Ponto.Mobile.Domain.Exceptions
{
    public class BadRequestException : HttpStatusException
    {
        public BadRequestException(string message) : base(HttpStatusCode.BadRequest, message) { }
    }
}
