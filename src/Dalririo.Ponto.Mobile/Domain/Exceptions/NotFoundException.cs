/*
 * HTTP 404 exception; ContaHandler throws it when a recovery code or its employee can't be found.
 */
using System;
using System.Net;

namespace Dalririo.Ponto.Mobile.Domain.Exceptions
{
    public class NotFoundException : HttpStatusException
    {
        public NotFoundException(string message, Exception innerException = null) : base(HttpStatusCode.NotFound, message, innerException) { }
    }
}
