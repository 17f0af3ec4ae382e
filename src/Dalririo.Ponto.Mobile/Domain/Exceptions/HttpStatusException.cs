/*
 * Base for exceptions that pair a message with an HttpStatusCode, set by each subclass constructor
 * and readable through Status.
 */
using System;
using System.Net;

namespace Dalririo.Ponto.Mobile.Domain.Exceptions
{
    public abstract class HttpStatusException : ApplicationException
    {
        protected HttpStatusException(HttpStatusCode status, string message, Exception innerException = null) : base(message, innerException)
        {
            Status = status;
        }

        public HttpStatusCode Status { get; set; }
    }
}
