namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// The service's error codes that the client acts on.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Numeric values must equal the codes the service returns; they are compared as numbers.
        /// </summary>
        INVALID_PIN = 47,
        INVALID_PINOBJECTID = 51,
        MAXIMUM_STORAGE_EXCEEDED = 60,
        ACCOUNT_SUSPENDED = 92
    }

    /// <summary>
    /// The service a call goes to.
    /// </summary>
    public enum ExternalAPIs
    {
        CollaborationAPI,
        OpenSourceURI,
        /// <summary>
        /// Alias of OpenSourceURI (1), so UploadServiceURI is 2 and WOPIHostServiceURI 3; a switch
        /// case on either alias name matches both.
        /// </summary>
        OpenSource = OpenSourceURI,
        UploadServiceURI,
        WOPIHostServiceURI
    }
}
