/*
 * HTTP 401 exception for failed logins, wrong passwords and denied punches.
 */
using System.Net;

namespace Dalririo.Ponto.Mobile.Domain.Exceptions
{
    public class UnauthorizedException : HttpStatusException
    {
        public UnauthorizedException(string message) : base(HttpStatusCode.Unauthorized, message) { }
    }
}
