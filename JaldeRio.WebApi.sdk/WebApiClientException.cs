using System;
using System.Net;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// A call to the service that failed with an HTTP error status.
    /// </summary>
    public class WebApiClientException : Exception
    {
        public WebApiClientException()
        {
        }

        public WebApiClientException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Neither constructor sets this, so it stays 0 (no named HttpStatusCode) until the thrower
        /// assigns it.
        /// </summary>
        public HttpStatusCode Status { get; set; }
    }
}
