using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// What every service response carries: its status and, when it failed, the error.
    /// </summary>
    [Serializable]
    public class ResponseBase
    {
        /// <summary>
        /// Defaults to Unknown (0), so a response whose status was never set is neither Successful
        /// nor Failed.
        /// </summary>
        public ResponseStatus Status { get; set; }

        public Exception Error { get; set; }
    }

    /// <summary>
    /// The service's error body: {ErrorCode, ErrorMessage}.
    /// </summary>
    [Serializable]
    public class ErrorInfo
    {
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }
}
