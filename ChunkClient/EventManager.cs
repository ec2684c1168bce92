using System;

namespace ChunkClient
{
    /// <summary>
    /// Result of a call to the chunk service, as the web logger records it.
    /// </summary>
    public enum WebAPICallResult
    {
        Success,
        Error
    }

    /// <summary>
    /// Hands the chunk service's call timings to whoever keeps the web log.
    /// </summary>
    public static class EventManager
    {
        /// <summary>
        /// Raised for each call: error message, elapsed milliseconds, endpoint, WebAPICallResult, source, request body, response.
        /// </summary>
        public static event Action<string, long, string, int, string, string, string> WebLoggerNotified;

        /// <summary>
        /// The event carries the result as an int, so WebAPICallResult values arrive as 0 for
        /// Success and 1 for Error.
        /// </summary>
        public static void NotifyWebLogger(string message, long elapsedMilliseconds, string endpoint, int callResult, string source, string request, string response)
        {
            // Reading the event into a local first means a handler removed on another thread after
            // the null check cannot cause a NullReferenceException.
            var handler = WebLoggerNotified;
            if (handler != null)
            {
                handler(message, elapsedMilliseconds, endpoint, callResult, source, request, response);
            }
        }
    }
}
