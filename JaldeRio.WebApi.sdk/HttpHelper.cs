/*
 * Builds HttpWebRequest calls to service hosts taken from Authenticator, sends them, and turns
 * failed responses into WebApiClientException carrying the HTTP status and a parsed error text.
 * Each Invoke method wraps a matching Get method. The Get method assembles the URL, query string,
 * headers and body, times the call for WebLogger, and on a WebException reads the error body
 * through GetErrorText. Most Invoke methods catch the wrapped exception and may call
 * Authenticator.AuthenticationAction and repeat the request once. The instance counter
 * currentFailedAttempts is shared by these wrappers and caps re-authentication, while GetText
 * reads a successful body and decompresses gzip.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Mirrorplus.FrameWork.LogManagement;
using System.Diagnostics;
using Mirrorplus.FrameWork;
using CustomWorkflow.Models;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// An instance holds only the retry limit, the shared failure counter and the last error body,
    /// so every call made through one instance shares them; host URIs, keys and tokens are read
    /// from the static Authenticator each time a request is built.
    /// </summary>
    class HttpHelper
    {
        #region Variable
        /// <summary>
        /// Used only to build the fallback message that is traced when no HTTP error response is
        /// available to read.
        /// </summary>
        private const int BadRequestStatusCode = 400;
        private const string BadRequest = "Bad Request";
        #endregion
        /// <summary>
        /// Caps re-authentication retries counted since the last call whose first attempt
        /// succeeded; with the default 3, a fourth such authentication failure is thrown without
        /// calling AuthenticationAction again.
        /// </summary>
        private readonly int maxRetryAttempts;
        /// <summary>
        /// Incremented before each re-authentication retry and reset to 0 only when a first attempt
        /// succeeds, so a call that succeeds only after re-authenticating leaves the count raised.
        /// </summary>
        private int currentFailedAttempts;

        /// <summary>
        /// A maxAttempts of 0 turns off re-authentication, because the check currentFailedAttempts
        /// &lt; maxRetryAttempts is then 0 &lt; 0 and fails.
        /// </summary>
        internal HttpHelper(int maxAttempts = 3, string ServerToken = "")
        {
            this.maxRetryAttempts = maxAttempts;
        }

        /// <summary>
        /// Every request builder calls this in non-standalone mode; because it returns null, the
        /// ServerToken header there comes only from a "ServerToken" entry in getParameters.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.UserDetails GetLoggedinUser()
        {
            // The web mode's session (System.Web HttpContext) does not exist on .NET 10: no web user is logged in.
            return null;
        }

        /// <summary>
        /// Sends to the ServiceUri host through GetResponseClient and, when the exception text
        /// shows an authentication error, re-authenticates once and repeats the request. Exceptions
        /// other than WebApiClientException, such as a WebException with no HTTP response, pass
        /// through untouched.
        /// </summary>
        internal HttpWebResponse InvokeServiceClient(string resource, string httpVerb, string jsonPostInput, System.Collections.Generic.Dictionary<string, string> getParameters, System.Collections.Generic.Dictionary<string, string> headerParameters, out string errorMsg)
        {
            // errorMsg is always empty on return; failures reach the caller only as exceptions.
            errorMsg = string.Empty;
            var responseServer = default(HttpWebResponse);
            // Replaced by the caught exception and rethrown at the end when no response was
            // obtained.
            var lastException = new WebApiClientException();
            try
            {
                responseServer = GetResponseClient(httpVerb, jsonPostInput, resource, getParameters, headerParameters);
                // Reaching this point means the first attempt succeeded, which is the only place
                // the retry budget is restored.
                this.currentFailedAttempts = 0;
            }
            catch (WebApiClientException invocationException)
            {
                lastException = invocationException;
                // A retry needs a recognised authentication error, a registered
                // AuthenticationAction, a current user and remaining budget; otherwise control
                // falls through to the null check below and the original exception is rethrown.
                if (IsAuthenticationError(invocationException.Message) && Authenticator.AuthenticationAction != null && Authenticator.CurrentUser != null && this.currentFailedAttempts < maxRetryAttempts)
                {
                    this.currentFailedAttempts++;
                    // The repeated request rebuilds all its headers from Authenticator, so any
                    // credentials this action updates are used by the second attempt.
                    Authenticator.AuthenticationAction();
                    // A failure here is not caught: its WebApiClientException leaves the method
                    // directly, so there is never more than one retry per call.
                    responseServer = GetResponseClient(httpVerb, jsonPostInput, resource, getParameters, headerParameters);
                    // Any returned status other than 200 OK or 201 Created becomes an exception
                    // carrying that status and no message.
                    if (responseServer != null && responseServer.StatusCode != HttpStatusCode.OK && responseServer.StatusCode != HttpStatusCode.Created)
                    {
                        throw new WebApiClientException() {  Status = responseServer.StatusCode };
                    }
                }
            }

            // Null here means the first attempt failed and no retry was made, so the caught
            // exception goes back to the caller unchanged.
            if (responseServer == null)
                throw lastException;

            return responseServer;
        }

        /// <summary>
        /// Detects authentication failures by searching exception text, covering both the raw JSON
        /// form ("ErrorCode": 1,) and the "ErrorCode: 1 " form produced by GetErrorText, for codes
        /// 1, 3 and 4. For example "ErrorCode: 3 ErrorMessage: x" gives true, while "ErrorCode: 30
        /// ErrorMessage: x" gives false because the pattern needs a space after the digit.
        /// </summary>
        private bool IsAuthenticationError(string message)
        {
            var isAuthenticationError = message.Contains("\"ErrorCode\": 1,") || message.Contains("ErrorCode: 1 ") || message.Contains("\"ErrorCode\": 3,") || message.Contains("\"ErrorCode\": 4,") || message.Contains("ErrorCode: 3 ") || message.Contains("ErrorCode: 4 ");
            // Text that also contains "ErrorCode: 10" or "ErrorCode: 18" is rejected even when an
            // authentication pattern matched elsewhere in it.
            isAuthenticationError = isAuthenticationError && !message.Contains("ErrorCode: 10") && !message.Contains("ErrorCode: 18");
            return isAuthenticationError;
        }

        /// <summary>
        /// Numeric counterpart used where the Get method reports the parsed code through its out
        /// parameter; -1, meaning no code was parsed, and every other value return false.
        /// </summary>
        private bool IsAuthenticationError(int errorCode)
        {
            switch (errorCode)
            {
                case 1:
                case 3:
                case 4:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Main entry for the hosts chosen by GetResponse. It decides on re-authentication from the
        /// numeric code that GetResponse writes to errorCode before it throws; out parameters are
        /// passed by reference, so that value survives the exception. pcModuleId,
        /// resetServiceModuleId and externalAPI go unchanged to both attempts.
        /// </summary>
        internal HttpWebResponse InvokeService(string resource, string httpVerb, string jsonPostInput, System.Collections.Generic.Dictionary<string, string> getParameters, System.Collections.Generic.Dictionary<string, string> headerParameters, out string errorMsg, int pcModuleId = 2, bool resetServiceModuleId = true, ExternalAPIs externalAPI = ExternalAPIs.CollaborationAPI)
        {
            errorMsg = string.Empty;
            // Stays -1 if GetResponse fails before GetErrorText runs, and -1 makes
            // IsAuthenticationError(int) return false.
            int errorCode = -1;
            var responseServer = default(HttpWebResponse);
            var lastException = new WebApiClientException();
            try
            {
                responseServer = GetResponse(httpVerb, jsonPostInput, resource, getParameters, headerParameters, pcModuleId, resetServiceModuleId, out errorCode, externalAPI);
                this.currentFailedAttempts = 0;
            }
            catch (WebApiClientException invocationException)
            {
                lastException = invocationException;
                // Failures whose text carries code 81, 56 or 58 are rethrown at once, with no
                // re-authentication and no change to the retry counter.
                if (lastException.Message.Contains("ErrorCode: 81") || lastException.Message.Contains("ErrorCode: 56") || lastException.Message.Contains("ErrorCode: 58"))
                {
                    throw lastException;
                }

                // Unlike the text-based check in InvokeServiceClient, this test uses only the code
                // parsed from the JSON body, so a body that is not JSON never triggers
                // re-authentication.
                if (IsAuthenticationError(errorCode) && Authenticator.AuthenticationAction != null && Authenticator.CurrentUser != null && this.currentFailedAttempts < maxRetryAttempts)
                {
                    this.currentFailedAttempts++;
                    Authenticator.AuthenticationAction();
                    // GetResponse may return the error response itself for codes 56 and 86; on
                    // this retry the status check below throws such a response unless its status
                    // is 200 or 201.
                    responseServer = GetResponse(httpVerb, jsonPostInput, resource, getParameters, headerParameters, pcModuleId, resetServiceModuleId, out errorCode, externalAPI);
                    if (responseServer != null && responseServer.StatusCode != HttpStatusCode.OK && responseServer.StatusCode != HttpStatusCode.Created)
                    {
                        throw new WebApiClientException() {  Status = responseServer.StatusCode };
                    }
                }
            }

            // A response returned for code 56 or 86 on the first attempt is non-null and goes
            // straight to the caller, although it came from a WebException.
            if (responseServer == null)
                throw lastException;

            return responseServer;
        }

        /// <summary>
        /// The service's error body (JSON {ErrorCode, ErrorMessage}) of the last failed call.
        /// </summary>
        internal string LastErrorText { get; private set; }

        /// <summary>
        /// Invokes the service; unless throwOnError, a call the service refuses returns null with its error body in errorMsg.
        /// </summary>
        internal HttpWebResponse InvokeService(string resource, string httpVerb, string jsonPostInput, System.Collections.Generic.Dictionary<string, string> getParameters, System.Collections.Generic.Dictionary<string, string> headerParameters, out string errorMsg, bool throwOnError)
        {
            // Only WebApiClientException is caught; a WebException without an HTTP response is
            // rethrown unchanged by GetResponse and reaches the caller even when throwOnError is
            // false.
            try
            {
                return InvokeService(resource, httpVerb, jsonPostInput, getParameters, headerParameters, out errorMsg);
            }
            catch (WebApiClientException ex) when (!throwOnError)
            {
                // Prefers the raw body read by GetErrorText, such as {"ErrorCode": 4,
                // "ErrorMessage": "x"}, over the reformatted "ErrorCode: 4 ErrorMessage: x" in the
                // exception message; the message is used only while LastErrorText is still null.
                errorMsg = this.LastErrorText ?? ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Adds TenentAppID as the ModuleID query parameter and creates the dictionary when the
        /// caller passed null; ref lets the caller see a newly created dictionary. With no
        /// TenentAppID the argument, possibly null, comes back unchanged. Dictionary.Add throws
        /// ArgumentException if "ModuleID" is already present, so call it once per dictionary.
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, string> AppendModuleGetParam(ref System.Collections.Generic.Dictionary<string, string> ParamSet)
        {
            if (!string.IsNullOrEmpty(Authenticator.TenentAppID))
            {
                if (ParamSet == null)
                {
                    ParamSet = new System.Collections.Generic.Dictionary<string, string>();
                }
                ParamSet.Add("ModuleID", Authenticator.TenentAppID);
            }
            return ParamSet;
        }

        /// <summary>
        /// Names of the headers written by the request builders; the ServerToken header name is the
        /// same text as the getParameters key read as a fallback token.
        /// </summary>
        private static string ServiceAuthToken = "TokenKey";
        private static string ServiceAPIKey = "ApiKey";
        private static string ServiceModuleId = "ModuleId";
        private static string ServerToken = "ServerToken";

        /// <summary>
        /// Gets the well known service response
        /// </summary>
        /// <returns>HTTP response</returns>
        internal HttpWebResponse GetResponseClient(string httpVerb, string jsonPostInput, string resource, System.Collections.Generic.Dictionary<string, string> getParameters, System.Collections.Generic.Dictionary<string, string> headerParameters)
        {
            // Started only around GetResponse, so the logged time leaves out URI and header
            // building; an exception raised before that point logs 0 ms.
            var stopwatch = new Stopwatch();
            // Filled in once the request URI exists, so failures before that log an empty
            // endpoint.
            string endPoint = string.Empty;
            try
            {
                // to fix the Could not create SSL/TLS secure channel issue.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // Query parameters are appended before the URI is created, so every entry,
                // including any ServerToken entry, also appears in the query string.
                if (getParameters != null)
                { resource = AddEncodedParameters(resource, getParameters); }
                // Always targets ServiceUri; resource and its query are joined to it by plain
                // string concatenation, so both must agree on the slash between them.
                var httpRequest = (HttpWebRequest)WebRequest.Create(Authenticator.CurrentHost.ServiceUri + resource);
                endPoint = httpRequest.RequestUri.AbsolutePath;

                // The proxy is applied only in standalone mode; otherwise the request keeps
                // HttpWebRequest's default proxy settings.
                if (Authenticator.isStandalone && Authenticator.Proxy != null)
                {
                    httpRequest.Proxy = Authenticator.Proxy;
                }

                // Caller headers go in first. The standard headers set later use Headers.Set,
                // which replaces a value of the same name, so a caller-supplied Accept-Language,
                // ApiKey, TokenKey, ServerToken or ModuleId is overwritten whenever the code below
                // sets that header.
                if (headerParameters != null)
                {
                    foreach (string Param in headerParameters.Keys)
                    {
                        httpRequest.Headers.Set(Param, headerParameters[Param]);
                    }
                }

                // Sends the current thread's culture name, for example "en-US", so each calling
                // thread reports its own culture.
                httpRequest.Headers.Set("Accept-Language", Thread.CurrentThread.CurrentCulture.ToString());
                // Gzip is requested only in standalone mode; GetText and GetErrorText decompress
                // by the Content-Encoding header, since this request does not set automatic
                // decompression.
                if (Authenticator.isStandalone)
                {
                    httpRequest.Headers.Set("Accept-Encoding", "gzip");
                }
                // Initialize Header with ApiKey     
                if (!string.IsNullOrEmpty(Authenticator.ApiKey))
                {
                    httpRequest.Headers.Set(ServiceAPIKey, Authenticator.ApiKey);
                }
                // Non-standalone requests send a ServerToken header and standalone ones a TokenKey
                // header, never both.
                if (!Authenticator.isStandalone)
                {
                    var loggedInUser = this.GetLoggedinUser();
                    if (loggedInUser != null && !string.IsNullOrEmpty(loggedInUser.ServerToken))
                    {
                        httpRequest.Headers.Set(ServerToken, loggedInUser.ServerToken);
                    }
                    else if (getParameters != null && getParameters.ContainsKey("ServerToken"))
                    {

                        httpRequest.Headers.Set(ServerToken, getParameters["ServerToken"].ToString());
                    }

                }
                else if (!string.IsNullOrEmpty(Authenticator.TokenKey))
                {
                    httpRequest.Headers.Set(ServiceAuthToken, Authenticator.TokenKey);
                }

                // TenentAppID, when set, goes out as the ModuleId header on every request built
                // here.
                if (!string.IsNullOrEmpty(Authenticator.TenentAppID))
                {
                    httpRequest.Headers.Set(ServiceModuleId, Authenticator.TenentAppID);
                }

                // Verb matching is exact and case-sensitive; any other value, including "post" or
                // "GET", keeps HttpWebRequest's default GET. The body is written only after all
                // headers are set, because headers can no longer be changed once the request
                // stream is opened.
                if (httpVerb.Equals("POST"))
                {
                    this.DoPost(httpRequest, jsonPostInput);
                }

                if (httpVerb.Equals("PUT"))
                {
                    WriteHttpPutRequest(httpRequest, jsonPostInput);
                }

                // DELETE carries no body; jsonPostInput is ignored for it.
                if (httpVerb.Equals("DELETE"))
                {
                    httpRequest.Method = "DELETE";
                }

                stopwatch.Start();
                // HttpWebRequest reports error statuses as a WebException, so error responses are
                // handled by the catch below rather than returned here.
                var responseS = (HttpWebResponse)httpRequest.GetResponse();

                stopwatch.Stop();
                // Successful calls go to WebLogger's buffered log, while failures below are logged
                // immediately.
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.BufferedLog(string.Empty, stopwatch.ElapsedMilliseconds, endPoint, LogType.Wait, "", jsonPostInput, "");
                }

                return responseS;
            }
            catch (WebException ex)
            {
                stopwatch.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.ImmediateLog(ex.Message, stopwatch.ElapsedMilliseconds, endPoint, LogType.Error, "", jsonPostInput, "");
                }
                {
                    // A WebException with no HTTP response, such as a timeout or a name-resolution
                    // failure, has Response null; then the formatted 400 text is only traced and
                    // the original WebException is rethrown.
                    var errResp = ex.Response as HttpWebResponse;
                    var errorCode = -1;
                    // GetErrorText consumes the error body, stores it in LastErrorText and returns
                    // "ErrorCode: n ErrorMessage: text" for that JSON shape; an unsupported
                    // Content-Encoding makes it throw NotImplementedException out of this catch.
                    var errorMsg = errResp != null ?
                        this.GetErrorText(errResp, out errorCode) :
                        string.Format(@"HTTP status code [{0}], HTTP status message [{1}], {2}", BadRequestStatusCode.ToString(), BadRequest, ex.Message);
                    LogManager.Trace(string.Format("HttpHelper: GetResponseClient - WebException - {0} :: HTTPError - {1} :: ErrorCode - {2}", ex.Message, errorMsg, errorCode));
                    if (errResp != null)
                    {
                        {
                            // The wrapper keeps the WebException as InnerException and the HTTP
                            // status in Status, and the Invoke wrappers search its message for
                            // error codes.
                            throw new WebApiClientException(errorMsg, ex) { Status = errResp.StatusCode };
                        }
                    }
                    throw;
                }


            }
            catch (Exception ex)
            {
                // Non-web failures, for example a UriFormatException from WebRequest.Create, are
                // logged and rethrown unchanged; a WebApiClientException thrown by the catch above
                // never arrives here.
                stopwatch.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.ImmediateLog(ex.Message, stopwatch.ElapsedMilliseconds, endPoint, LogType.Error, "", jsonPostInput, "");
                }
                var errorMsg = string.Format(@"HTTP status code [{0}], HTTP status message [{1}], {2}", BadRequestStatusCode.ToString(), BadRequest, ex.Message);
                LogManager.Trace(string.Format("HttpHelper: GetResponseClient - Exception - {0} :: HTTPError - {1}", ex.Message, errorMsg));
                throw;
            }
        }

        /// <summary>
        /// Follows the same request flow as GetResponseClient, but chooses the host per call and
        /// reports the service's numeric error code through errorCode. ExternalAPIs selects the
        /// OpenSource, upload or WOPI host; the collaboration API and any other value use
        /// ServiceUri for PCModule.RENTANO and SelviVanApiUri for every other module.
        /// </summary>
        internal HttpWebResponse GetResponse(string httpVerb, string jsonPostInput, string resource, System.Collections.Generic.Dictionary<string, string> getParameters, System.Collections.Generic.Dictionary<string, string> headerParameters, int pcModuleId, bool resetServiceModuleId, out int errorCode, ExternalAPIs externalAPI = ExternalAPIs.CollaborationAPI)
        {
            var stopwatch = new Stopwatch();
            string endPoint = string.Empty;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // As an out parameter errorCode must be assigned on every path; it stays -1 unless
                // GetErrorText parses a code.
                errorCode = -1;
                // The cast has no range check, so any int, such as 2 or 99, becomes a PCModule
                // value, and only an exact match with RENTANO changes the host.
                var module = (PCModule)pcModuleId;
                if (getParameters != null)
                { resource = AddEncodedParameters(resource, getParameters); }

                HttpWebRequest httpRequest;
                switch (externalAPI)
                {
                    case ExternalAPIs.CollaborationAPI:
                        httpRequest = module == PCModule.RENTANO ? (HttpWebRequest)WebRequest.Create(Authenticator.CurrentHost.ServiceUri + resource) : (HttpWebRequest)WebRequest.Create(Authenticator.CurrentHost.SelviVanApiUri + resource);
                        break;
                    case ExternalAPIs.OpenSourceURI:
                        httpRequest = (HttpWebRequest)WebRequest.Create(Authenticator.CurrentHost.OpenSourceUri + resource);
                        break;
                    case ExternalAPIs.UploadServiceURI:
                        httpRequest = (HttpWebRequest)WebRequest.Create(Authenticator.CurrentHost.UploadServiceURI + resource);
                        break;
                    case ExternalAPIs.WOPIHostServiceURI:
                        httpRequest = (HttpWebRequest)WebRequest.Create(Authenticator.CurrentHost.WOPIHostServiceURI + resource);
                        break;
                    default:
                        httpRequest = module == PCModule.RENTANO ? (HttpWebRequest)WebRequest.Create(Authenticator.CurrentHost.ServiceUri + resource) : (HttpWebRequest)WebRequest.Create(Authenticator.CurrentHost.SelviVanApiUri + resource);
                        break;
                }

                // Taken from the request URI, so the logged endpoint is the path without host or
                // query string.
                endPoint = httpRequest.RequestUri.AbsolutePath;
                if (Authenticator.isStandalone && Authenticator.Proxy != null)
                {
                    httpRequest.Proxy = Authenticator.Proxy;
                }

                if (headerParameters != null)
                {
                    foreach (string Param in headerParameters.Keys)
                    {
                        httpRequest.Headers.Set(Param, headerParameters[Param]);
                    }
                }

                httpRequest.Headers.Set("Accept-Language", Thread.CurrentThread.CurrentCulture.ToString());
                if (Authenticator.isStandalone)
                {
                    httpRequest.Headers.Set("Accept-Encoding", "gzip");
                }
                // Initialize Header with ApiKey     
                if (!string.IsNullOrEmpty(Authenticator.ApiKey))
                {
                    httpRequest.Headers.Set(ServiceAPIKey, Authenticator.ApiKey);
                }
                if (!Authenticator.isStandalone)
                {
                    var loggedInUser = this.GetLoggedinUser();
                    if (loggedInUser != null && !string.IsNullOrEmpty(loggedInUser.ServerToken))
                    {
                        httpRequest.Headers.Set(ServerToken, loggedInUser.ServerToken);
                    }
                    else if (getParameters != null && getParameters.ContainsKey("ServerToken"))
                    {

                        httpRequest.Headers.Set(ServerToken, getParameters["ServerToken"].ToString());
                    }

                }
                else if (!string.IsNullOrEmpty(Authenticator.TokenKey))
                {
                    httpRequest.Headers.Set(ServiceAuthToken, Authenticator.TokenKey);
                }

                // With resetServiceModuleId false no ModuleId header is added here, though the
                // caller may still send one through headerParameters.
                if (resetServiceModuleId && !string.IsNullOrEmpty(Authenticator.TenentAppID))
                {
                    httpRequest.Headers.Set(ServiceModuleId, Authenticator.TenentAppID);
                }

                if (httpVerb.Equals("POST"))
                {
                    this.DoPost(httpRequest, jsonPostInput);
                }

                if (httpVerb.Equals("PUT"))
                {
                    WriteHttpPutRequest(httpRequest, jsonPostInput);
                }

                if (httpVerb.Equals("DELETE"))
                {
                    httpRequest.Method = "DELETE";
                }

                stopwatch.Start();
                var responseELK = (HttpWebResponse)httpRequest.GetResponse();
                stopwatch.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.BufferedLog(string.Empty, stopwatch.ElapsedMilliseconds, endPoint, LogType.Wait, "", jsonPostInput, "");
                }

                return responseELK;
            }
            catch (WebException ex)
            {
                stopwatch.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.ImmediateLog(ex.Message, stopwatch.ElapsedMilliseconds, endPoint, LogType.Error, "", jsonPostInput, "");
                }
                var errResp = ex.Response as HttpWebResponse;
                errorCode = -1;
                var errorMsg = errResp != null ?
                    this.GetErrorText(errResp, out errorCode) :
                    string.Format(@"HTTP status code [{0}], HTTP status message [{1}], {2}", BadRequestStatusCode.ToString(), BadRequest, ex.Message);

                LogManager.Trace(string.Format("HttpHelper: GetResponse - WebException - {0} :: HTTPError - {1} :: ErrorCode - {2}", ex.Message, errorMsg, errorCode));
                // For codes 56 and 86 the error response is returned instead of thrown; its body
                // has already been read by GetErrorText and is kept in LastErrorText, with the
                // code in errorCode.
                if (errorCode == 56
                    || errorCode == 86)
                {
                    return errResp;
                }
                if (errResp != null)
                {
                    {
                        throw new WebApiClientException(errorMsg, ex) { Status = errResp.StatusCode };
                    }
                }
                // Reached only when no HTTP response exists, so the original WebException keeps
                // its own type and stack.
                throw;
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.ImmediateLog(ex.Message, stopwatch.ElapsedMilliseconds, endPoint, LogType.Error, "", jsonPostInput, "");
                }
                var errorMsg = string.Format(@"HTTP status code [{0}], HTTP status message [{1}], {2}", BadRequestStatusCode.ToString(), BadRequest, ex.Message);
                LogManager.Trace(string.Format("HttpHelper: GetResponse - Exception - {0} :: HTTPError - {1}", ex.Message, errorMsg));
                throw;
            }
        }

        /// <summary>
        /// Re-authenticating wrapper around GetResponseWorkflow that recognises authentication
        /// errors from the exception text, as InvokeServiceClient does; pcModuleId goes to both
        /// attempts.
        /// </summary>
        internal HttpWebResponse InvokeServiceWorkflow(string resource, string httpVerb, string jsonPostInput, System.Collections.Generic.Dictionary<string, string> getParameters, System.Collections.Generic.Dictionary<string, string> headerParameters, out string errorMsg, int pcModuleId = 2)
        {
            errorMsg = string.Empty;
            var responseServer = default(HttpWebResponse);
            var lastException = new WebApiClientException();
            try
            {
                responseServer = GetResponseWorkflow(httpVerb, jsonPostInput, resource, getParameters, headerParameters, pcModuleId);
                this.currentFailedAttempts = 0;
            }
            catch (WebApiClientException invocationException)
            {
                lastException = invocationException;
                if (IsAuthenticationError(invocationException.Message) && Authenticator.AuthenticationAction != null && Authenticator.CurrentUser != null && this.currentFailedAttempts < maxRetryAttempts)
                {
                    this.currentFailedAttempts++;
                    Authenticator.AuthenticationAction();
                    responseServer = GetResponseWorkflow(httpVerb, jsonPostInput, resource, getParameters, headerParameters, pcModuleId);
                    if (responseServer != null && responseServer.StatusCode != HttpStatusCode.OK && responseServer.StatusCode != HttpStatusCode.Created)
                    {
                        throw new WebApiClientException() { Status = responseServer.StatusCode };
                    }
                }
            }

            if (responseServer == null)
                throw lastException;

            return responseServer;

        }


        /// <summary>
        /// Treats resource as an absolute URL, with no host prefix from Authenticator. Besides the
        /// usual headers it sends a URL-encoded JSON header, clientInvokeData, carrying
        /// ServerToken, ModuleId and ClientIdentifier. headerParameters must be non-null and hold
        /// "ClientIdentifier"; otherwise the lookup throws, and the general catch logs the failure
        /// and rethrows it.
        /// </summary>
        internal HttpWebResponse GetResponseWorkflow(string httpVerb, string jsonPostInput, string resource, System.Collections.Generic.Dictionary<string, string> getParameters, System.Collections.Generic.Dictionary<string, string> headerParameters, int pcModuleId)
        {
            var stopwatch = new Stopwatch();
            // Unlike the other builders, the protocol is set outside the try, so a failure here is
            // neither timed nor logged.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            string endPoint = string.Empty;
            string parameterString = string.Empty;

            try
            {
                var pcModule = (PCModule)pcModuleId;
                if (getParameters != null)
                { resource = AddEncodedParameters(resource, getParameters); }
                var httpRequest = pcModule == PCModule.RENTANO ? (HttpWebRequest)WebRequest.Create(resource) : (HttpWebRequest)WebRequest.Create(resource);
                if (Authenticator.isStandalone && Authenticator.Proxy != null)
                {
                    httpRequest.Proxy = Authenticator.Proxy;
                }

                endPoint = httpRequest.RequestUri.AbsolutePath;
                if (headerParameters != null)
                {
                    foreach (string Param in headerParameters.Keys)
                    {
                        httpRequest.Headers.Set(Param, headerParameters[Param]);
                    }
                }

                httpRequest.Headers.Set("Accept-Language", Thread.CurrentThread.CurrentCulture.ToString());

                // Sends the enum name of pcModuleId, for example "RENTANO", or the plain digits
                // "99" for an undefined value; the ServiceModuleId header below has the same name
                // and replaces this value whenever TenentAppID is set.
                httpRequest.Headers.Set("ModuleId", ((PCModule)pcModuleId).ToString());

                // The payload is serialized with Json.NET and URL-encoded so its quotes and braces
                // survive as a header value; its ModuleId entry is always the literal "RENTANO",
                // whatever pcModuleId is.
                var clientInvokeData = new ClientInvokeData();
                clientInvokeData.ClientInvokeHeader = new List<KeyValuePair<string, string>>();
                clientInvokeData.ClientIdentifier = headerParameters["ClientIdentifier"];
                var loggedInUser = this.GetLoggedinUser();
                // GetLoggedinUser returns null, so this entry's value is null and serializes as
                // JSON null.
                clientInvokeData.ClientInvokeHeader.Add(new KeyValuePair<string, string>("ServerToken", loggedInUser?.ServerToken));
                clientInvokeData.ClientInvokeHeader.Add(new KeyValuePair<string, string>("ModuleId", "RENTANO"));
                clientInvokeData.ClientInvokeHeader.Add(new KeyValuePair<string, string>("ClientIdentifier", headerParameters["ClientIdentifier"]));

                parameterString = Newtonsoft.Json.JsonConvert.SerializeObject(clientInvokeData);
                httpRequest.Headers.Set("clientInvokeData", HttpUtility.UrlEncode(parameterString));
                if (Authenticator.isStandalone)
                {
                    httpRequest.Headers.Set("Accept-Encoding", "gzip");
                }
                // Initialize Header with ApiKey            
                if (!string.IsNullOrEmpty(Authenticator.ApiKey))
                {
                    httpRequest.Headers.Set(ServiceAPIKey, Authenticator.ApiKey);
                }
                if (!Authenticator.isStandalone)
                {
                    var loggedInUser1 = this.GetLoggedinUser();
                    if (loggedInUser1 != null && !string.IsNullOrEmpty(loggedInUser1.ServerToken))
                    {
                        httpRequest.Headers.Set(ServerToken, loggedInUser1.ServerToken);
                    }
                    else if (getParameters != null && getParameters.ContainsKey("ServerToken"))
                    {

                        httpRequest.Headers.Set(ServerToken, getParameters["ServerToken"].ToString());
                    }

                }
                else if (!string.IsNullOrEmpty(Authenticator.TokenKey))
                {
                    httpRequest.Headers.Set(ServiceAuthToken, Authenticator.TokenKey);
                }

                if (!string.IsNullOrEmpty(Authenticator.TenentAppID))
                {
                    httpRequest.Headers.Set(ServiceModuleId, Authenticator.TenentAppID);
                }

                if (httpVerb.Equals("POST"))
                {
                    this.DoPost(httpRequest, jsonPostInput);
                }

                if (httpVerb.Equals("PUT"))
                {
                    WriteHttpPutRequest(httpRequest, jsonPostInput);
                }

                if (httpVerb.Equals("DELETE"))
                {
                    httpRequest.Method = "DELETE";
                }

                stopwatch.Start();
                var response = (HttpWebResponse)httpRequest.GetResponse();
                stopwatch.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.BufferedLog(string.Empty, stopwatch.ElapsedMilliseconds, endPoint, LogType.Wait, "", jsonPostInput, "");
                }

                return response;
            }
            catch (WebException ex)
            {
                stopwatch.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.ImmediateLog(ex.Message, stopwatch.ElapsedMilliseconds, endPoint, LogType.Error, "", jsonPostInput, "");
                }

                var errResp = ex.Response as HttpWebResponse;
                var errorCode = -1;
                var errorMsg = errResp != null ? this.GetErrorText(errResp, out errorCode) : string.Format(@"HTTP status code [{0}], HTTP status message [{1}], {2}", BadRequestStatusCode.ToString(),BadRequest, ex.Message);
                LogManager.Trace(string.Format("HttpHelper: GetResponseWorkflow - WebException - {0} :: HTTPError - {1} :: ErrorCode - {2}", ex.Message, errorMsg,errorCode));

                if (errResp != null)
                {
                    {
                        throw new WebApiClientException(errorMsg, ex) { Status = errResp.StatusCode };
                    }
                }
                throw;
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.ImmediateLog(ex.Message, stopwatch.ElapsedMilliseconds, endPoint, LogType.Error, "", jsonPostInput, "");
                }
                var errorMsg = string.Format(@"HTTP status code [{0}], HTTP status message [{1}], {2}", BadRequestStatusCode.ToString(),BadRequest, ex.Message);
                LogManager.Trace(string.Format("HttpHelper: GetResponseWorkflow - Exception - {0} :: HTTPError - {1}", ex.Message, errorMsg));
                throw;
            }
        }

        /// <summary>
        /// Sends one request through GetLogResponse and returns its response; every
        /// WebApiClientException reaches the caller, either at once for codes 81, 56 and 58 or
        /// through the null check at the end.
        /// </summary>
        internal HttpWebResponse InvokeLogService(string resource, string httpVerb, string jsonPostInput, System.Collections.Generic.Dictionary<string, string> getParameters, System.Collections.Generic.Dictionary<string, string> headerParameters, out string errorMsg)
        {
            errorMsg = string.Empty;
            int errorCode = -1;
            var responseServer = default(HttpWebResponse);
            var lastException = new WebApiClientException();
            try
            {
                responseServer = this.GetLogResponse(httpVerb, jsonPostInput, resource, getParameters, headerParameters, out errorCode);
                this.currentFailedAttempts = 0;
            }
            catch (WebApiClientException invocationException)
            {
                lastException = invocationException;
                if (lastException.Message.Contains("ErrorCode: 81") || lastException.Message.Contains("ErrorCode: 56") || lastException.Message.Contains("ErrorCode: 58"))
                {
                    throw lastException;
                }

                if (IsAuthenticationError(errorCode) && Authenticator.AuthenticationAction != null && Authenticator.CurrentUser != null && this.currentFailedAttempts < maxRetryAttempts)
                {

                    if (responseServer != null && responseServer.StatusCode != HttpStatusCode.OK && responseServer.StatusCode != HttpStatusCode.Created)
                    {
                        throw new WebApiClientException() { Status = responseServer.StatusCode };
                    }
                }
            }

            if (responseServer == null)
                throw lastException;

            return responseServer;
        }

        /// <summary>
        /// Targets WebLogUri with the same header rules as GetResponse except that no ModuleId
        /// header is sent. It makes no stopwatch or WebLogger calls, so traffic to the log service
        /// is not itself reported to WebLogger. Codes 56 and 86 return the error response, as in
        /// GetResponse.
        /// </summary>
        internal HttpWebResponse GetLogResponse(string httpVerb, string jsonPostInput, string resource, System.Collections.Generic.Dictionary<string, string> getParameters, System.Collections.Generic.Dictionary<string, string> headerParameters, out int errorCode)
        {
            try
            {
                // to fix the Could not create SSL/TLS secure channel issue
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                errorCode = -1;

                if (getParameters != null)
                { resource = AddEncodedParameters(resource, getParameters); }
                var httpRequest = (HttpWebRequest)WebRequest.Create(Authenticator.CurrentHost.WebLogUri + resource);
                if (Authenticator.isStandalone && Authenticator.Proxy != null)
                {
                    httpRequest.Proxy = Authenticator.Proxy;
                }

                if (headerParameters != null)
                {
                    foreach (string Param in headerParameters.Keys)
                    {
                        httpRequest.Headers.Set(Param, headerParameters[Param]);
                    }
                }

                httpRequest.Headers.Set("Accept-Language", Thread.CurrentThread.CurrentCulture.ToString());
                if (Authenticator.isStandalone)
                {
                    httpRequest.Headers.Set("Accept-Encoding", "gzip");
                }
                // Initialize Header with ApiKey     
                if (!string.IsNullOrEmpty(Authenticator.ApiKey))
                {
                    httpRequest.Headers.Set(ServiceAPIKey, Authenticator.ApiKey);
                }
                if (!Authenticator.isStandalone)
                {
                    var loggedInUser = this.GetLoggedinUser();
                    if (loggedInUser != null && !string.IsNullOrEmpty(loggedInUser.ServerToken))
                    {
                        httpRequest.Headers.Set(ServerToken, loggedInUser.ServerToken);
                    }
                    else if (getParameters != null && getParameters.ContainsKey("ServerToken"))
                    {

                        httpRequest.Headers.Set(ServerToken, getParameters["ServerToken"].ToString());
                    }

                }
                else if (!string.IsNullOrEmpty(Authenticator.TokenKey))
                {
                    httpRequest.Headers.Set(ServiceAuthToken, Authenticator.TokenKey);
                }

                if (httpVerb.Equals("POST"))
                {
                    this.DoPost(httpRequest, jsonPostInput);
                }

                if (httpVerb.Equals("PUT"))
                {
                    WriteHttpPutRequest(httpRequest, jsonPostInput);
                }

                if (httpVerb.Equals("DELETE"))
                {
                    httpRequest.Method = "DELETE";
                }

                var responseS = (HttpWebResponse)httpRequest.GetResponse();
                return responseS;
            }
            catch (WebException ex)
            {
                var errResp = ex.Response as HttpWebResponse;
                errorCode = -1;
                var errorMsg = errResp != null ? 
                    this.GetErrorText(errResp, out errorCode) :
                    string.Format(@"HTTP status code [{0}], HTTP status message [{1}], {2}", BadRequestStatusCode.ToString(), BadRequest, ex.Message);
                // The trace text names GetResponse, so entries from this method read like
                // GetResponse entries.
                LogManager.Trace(string.Format("HttpHelper: GetResponse - WebException - {0} :: HTTPError - {1} :: ErrorCode - {2}", ex.Message, errorMsg, errorCode));
                if (errorCode == 56
                    || errorCode == 86)
                {
                    return errResp;
                }
                if (errResp != null)
                {
                    {
                        throw new WebApiClientException(errorMsg, ex) { Status = errResp.StatusCode };
                    }
                }
                throw;
            }
            catch (Exception ex)
            {
                var errorMsg = string.Format(@"HTTP status code [{0}], HTTP status message [{1}], {2}", BadRequestStatusCode.ToString(), BadRequest, ex.Message);
                LogManager.Trace(string.Format("HttpHelper: GetResponse - Exception - {0} :: HTTPError - {1}", ex.Message, errorMsg));
                throw;
            }
        }

        /// <summary>
        /// Appends the parameters onto the url
        /// </summary>
        /// <param name="restAPI">url to encode with parameters</param>
        /// <param name="parameters">Optional input parameters for the rest API</param>
        /// <returns>url encoded with parameters</returns>
        private string AddEncodedParameters(string restAPI, Dictionary<string, string> parameters)
        {
            // Null returns the resource unchanged, and so does an empty dictionary, because the
            // loop never runs.
            if (parameters == null)
            {
                return restAPI;
            }

            bool firstParam = true;
            StringBuilder strBuilder = new StringBuilder(restAPI);
            // Keys are appended as given and only values are URL-encoded, in the dictionary's
            // enumeration order; {a: "x y", b: "1&2"} on "items" gives "items?a=x+y&b=1%262". The
            // first key always starts with '?', so the resource must not already contain a query
            // string.
            foreach (string key in parameters.Keys)
            {
                if (firstParam)
                {
                    strBuilder.Append("?");
                    firstParam = false;
                }
                else
                {
                    strBuilder.Append("&");
                }
                strBuilder.Append(key).Append("=").Append(HttpUtility.UrlEncode(parameters[key]));
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Invokes the HTTP PUT Request with No Response
        /// </summary>
        /// <param name="httpWebRequest">HTTP web request object</param>
        /// <param name="jsonInput">Input data to pass; null pass empty request</param>
        /// <returns>None</returns> 
        private void WriteHttpPutRequest(HttpWebRequest httpWebRequest, string jsonInput)
        {
            // ContentLength is the UTF-8 byte count, not the character count, so a body such as
            // {"a":"é"} of 9 characters is sent as 10 bytes.
            httpWebRequest.Method = "PUT";
            httpWebRequest.ContentType = "application/json";

            // Null or empty input sends an empty body of length 0 and never opens the request
            // stream.
            if (string.IsNullOrEmpty(jsonInput))
            {
                httpWebRequest.ContentLength = 0;
                return;
            }

            byte[] buf = Encoding.UTF8.GetBytes(jsonInput);
            httpWebRequest.ContentLength = buf.Length;
            Stream postData = httpWebRequest.GetRequestStream();
            postData.Write(buf, 0, buf.Length);
        }

        /// <summary>
        /// Posts the JSON text to the end point
        /// </summary>
        /// <param name="httpRequest">Http end point object</param>
        /// <param name="jsonstring">JSON Input</param>
        private void DoPost(HttpWebRequest httpRequest, string jsonstring)
        {
            // Handles the body as WriteHttpPutRequest does, but with method POST.
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/json";

            if (string.IsNullOrEmpty(jsonstring))
            {
                httpRequest.ContentLength = 0;
                return;
            }

            byte[] buf = Encoding.UTF8.GetBytes(jsonstring);
            httpRequest.ContentLength = buf.Length;
            Stream postData = httpRequest.GetRequestStream();
            postData.Write(buf, 0, buf.Length);
        }

        /// <summary>
        /// Utility method to read the content stream from the response and returns the same.
        /// </summary>
        /// <param name="response">HTTP response object</param>
        /// <returns>Content stream</returns>
        public static string GetText(HttpWebResponse response)
        {
            string resultString = string.Empty;
            if (response == null)
            {
                // A call the service refused (InvokeService with throwOnError false) has no content.
                return resultString;
            }

            // Only gzip is decompressed and any other Content-Encoding throws
            // NotImplementedException; without the header the body is read as plain text through
            // StreamReader's default UTF-8 detection.
            if (response.Headers.AllKeys.Contains("Content-Encoding"))
            {
                if (response.Headers["Content-Encoding"].Equals("gzip"))
                {
                    using (GZipStream respStream = new GZipStream(response.GetResponseStream(), CompressionMode.Decompress))
                    {
                        using (StreamReader stmReader = new StreamReader(respStream))
                        {
                            resultString = stmReader.ReadToEnd();
                        }
                    }
                }
                else
                {
                    throw new NotImplementedException(response.Headers["Content-Encoding"] + " encoding is not implemented");
                }
            }
            else
            {
                using (Stream dataStream = response.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        resultString = reader.ReadToEnd();
                    }
                }
            }
            // Leading and trailing whitespace is trimmed from the returned body.
            return resultString.Trim();
        }

        /// <summary>
        /// Reads an error body, keeps the raw text in LastErrorText and reformats a JSON body with
        /// ErrorCode and ErrorMessage: {"ErrorCode": 4, "ErrorMessage": "x"} returns "ErrorCode: 4
        /// ErrorMessage: x" with errorCode 4. This is the form that IsAuthenticationError(string)
        /// and the Invoke wrappers' code checks search for. response must be non-null; the callers
        /// check for that before calling.
        /// </summary>
        public string GetErrorText(HttpWebResponse response, out int errorCode)
        {
            string resultString = string.Empty;
            errorCode = -1;

            if (response.Headers.AllKeys.Contains("Content-Encoding"))
            {
                if (response.Headers["Content-Encoding"].Equals("gzip"))
                {
                    using (GZipStream respStream = new GZipStream(response.GetResponseStream(), CompressionMode.Decompress))
                    {
                        using (StreamReader stmReader = new StreamReader(respStream))
                        {
                            resultString = stmReader.ReadToEnd();
                            // Stored before parsing, so LastErrorText holds the body even when it
                            // is not JSON.
                            this.LastErrorText = resultString;
                            try
                            {
                                // A body that is not JSON or has no ErrorCode throws here and is
                                // swallowed, which leaves the raw body as the result and errorCode
                                // at -1; a non-numeric ErrorCode such as "A1" still yields the
                                // formatted text, but TryParse sets errorCode to 0.
                                dynamic obj = Newtonsoft.Json.JsonConvert.DeserializeObject<object>(resultString);
                                resultString =  "ErrorCode: " + obj.ErrorCode.ToString() + " ErrorMessage: " + obj.ErrorMessage;
                                Int32.TryParse(obj.ErrorCode.ToString(), out errorCode);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                else
                {
                    throw new NotImplementedException(response.Headers["Content-Encoding"] + " encoding is not implemented");
                }
            }
            else
            {
                using (Stream dataStream = response.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        resultString = reader.ReadToEnd();
                        // Same capture and parsing as the gzip branch, applied to an uncompressed
                        // body.
                        this.LastErrorText = resultString;
                        try
                        {
                            dynamic obj = Newtonsoft.Json.JsonConvert.DeserializeObject<object>(resultString);
                            resultString = "ErrorCode: " + obj.ErrorCode.ToString() + " ErrorMessage: " + obj.ErrorMessage;
                            Int32.TryParse(obj.ErrorCode.ToString(), out errorCode);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            // The result, raw or reformatted, is trimmed before it goes into the exception
            // message.
            return resultString.Trim();
        }
    }
}
