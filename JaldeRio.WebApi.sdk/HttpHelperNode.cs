/*
 * Sends JSON requests through HttpWebRequest to one of several base addresses held by the
 * authenticator, and turns failed responses into WebApiClientException carrying a parsed error
 * code and message. Each Invoke method calls its matching Get method, which appends encoded query
 * parameters and copies the caller's headers. It then sets the language, compression, API key,
 * token and module headers, writes any POST or PUT body, and reads the response. When a failure
 * looks like an authentication error, the Invoke method runs the authenticator's
 * AuthenticationAction once and repeats the same request. The instance field currentFailedAttempts
 * caps how many such retries happen before a first attempt succeeds again. GetText and
 * GetErrorText read response bodies and decompress gzip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using CustomWorkflow.Models;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using Mirrorplus.FrameWork.LogManagement;
using Mirrorplus.FrameWork;
using NodeAuthenticator = JaldeRio.WebApi.sdk.Authenticator;

namespace JaldeRio.WebApi.sdk
{
    internal class HttpHelperNode
    {
        /// <summary>
        /// Status code and text used only in the fallback error text, built when there is no HTTP
        /// response or a non-web exception occurs, whatever the real failure was.
        /// </summary>
        private const int BadRequestStatusCode = 400;
        private const string BadRequest = "Bad Request";
        /// <summary>
        /// Upper bound on re-authentication retries, compared against currentFailedAttempts before
        /// each retry.
        /// </summary>
        private readonly int maxRetryAttempts;
        /// <summary>
        /// Shared by InvokeServiceClient, InvokeService and InvokeServiceWorkflow on this instance.
        /// It is reset to 0 only when a first attempt succeeds, and it grows by one per retry. With
        /// maxAttempts 3, the first three calls that hit an authentication error each get one
        /// retry, whether or not it works. Later calls throw at once until some call succeeds
        /// without a retry.
        /// </summary>
        private int currentFailedAttempts;

        /// <summary>
        /// Only maxAttempts is stored; it sets the retry cap for all Invoke methods of this
        /// instance.
        /// </summary>
        internal HttpHelperNode(int maxAttempts = 3, string ServerToken = "")
        {
            maxRetryAttempts = maxAttempts;
        }

        /// <summary>
        /// Every caller below checks for null. A null result makes non-standalone requests take
        /// their ServerToken from the query parameters and leaves the workflow payload's
        /// ServerToken null.
        /// </summary>
        public UserDetails GetLoggedinUser()
        {
            // The web mode's session (System.Web HttpContext) does not exist on .NET 10: no web user is logged in.
            return null;
        }
        /// <summary>
        /// Sends one request to CurrentHost.ServiceUri through GetResponseClient. On a
        /// WebApiClientException whose message IsAuthenticationError(string) accepts, it
        /// re-authenticates and repeats the request once, provided an AuthenticationAction and
        /// CurrentUser exist and the cap is not reached. errorMsg is always empty on return. Other
        /// exception types, and anything thrown by the repeated call, pass straight to the caller.
        /// </summary>
        internal HttpWebResponse InvokeServiceClient(string resource, string httpVerb, string jsonPostInput
             , Dictionary<string, string> getParameters, Dictionary<string, string> headerParameters, out string errorMsg)
        {
            errorMsg = string.Empty;
            HttpWebResponse httpWebResponse = null;
            WebApiClientException webApiClientException = new WebApiClientException();
            try
            {
                httpWebResponse = GetResponseClient(httpVerb, jsonPostInput, resource, getParameters, headerParameters);
                currentFailedAttempts = 0;
            }
            catch (WebApiClientException ex)
            {
                webApiClientException = ex;
                // The message is the text GetErrorText produced, so the check sees either the
                // formatted 'ErrorCode: n ErrorMessage: ...' form or, when parsing failed, the raw
                // JSON body.
                if (IsAuthenticationError(ex.Message) && NodeAuthenticator.AuthenticationAction != null && NodeAuthenticator.CurrentUser != null && currentFailedAttempts < maxRetryAttempts)
                {
                    currentFailedAttempts++;
                    // Runs synchronously before the repeat, so the repeated request picks up
                    // whatever token or key the action stores on the authenticator.
                    NodeAuthenticator.AuthenticationAction.Invoke();
                    httpWebResponse = GetResponseClient(httpVerb, jsonPostInput, resource, getParameters, headerParameters);
                    // Only OK (200) and Created (201) pass; a 202 or 204 from the repeat is turned
                    // into an exception carrying that Status.
                    if (httpWebResponse != null && httpWebResponse.StatusCode != HttpStatusCode.OK && httpWebResponse.StatusCode != HttpStatusCode.Created)
                        throw new WebApiClientException() { Status = httpWebResponse.StatusCode };
                }
            }

            // httpWebResponse can only be null here after the catch ran without retrying, so the
            // object thrown is always the caught exception.
            if (httpWebResponse == null)
                throw webApiClientException;

            return httpWebResponse;
        }

        /// <summary>
        /// Matches codes 1, 3 and 4 in raw JSON form ('"ErrorCode": 1,') or in formatted form
        /// ('ErrorCode: 1 '). The trailing comma or space keeps 1 from matching 10 to 19. A message
        /// that contains 'ErrorCode: 10' or 'ErrorCode: 18' anywhere is rejected even if a pattern
        /// matched. Example: 'ErrorCode: 3 ErrorMessage: x' gives true, while 'ErrorCode: 30
        /// ErrorMessage: x' gives false.
        /// </summary>
        private bool IsAuthenticationError(string message)
        {
            bool isAuthenticationError = message.Contains("\"ErrorCode\": 1,") || message.Contains("ErrorCode: 1 ") || message.Contains("\"ErrorCode\": 3,") || message.Contains("\"ErrorCode\": 4,") || message.Contains("ErrorCode: 3 ") || message.Contains("ErrorCode: 4 ");
            isAuthenticationError = isAuthenticationError && !message.Contains("ErrorCode: 10") && !message.Contains("ErrorCode: 18");
            return isAuthenticationError;
        }

        /// <summary>
        /// Integer form used by InvokeService, which gets the code from GetResponse's out parameter
        /// instead of scanning text; -1 and every code other than 1, 3 and 4 give false.
        /// </summary>
        private bool IsAuthenticationError(int errorCode)
        {
            switch (errorCode)
            {
                case 1:
                case 3:
                case 4:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same retry flow as InvokeServiceClient, but through GetResponse, which can target
        /// ServiceUri, SkysiteInfoLinkApiUri or OpenSourceUri and can skip the ModuleId header. The
        /// authentication test uses the numeric code. That code reaches errorCode even though
        /// GetResponse threw, because an out argument writes straight through to the caller's
        /// variable.
        /// </summary>
        internal HttpWebResponse InvokeService(string resource, string httpVerb, string jsonPostInput
            , Dictionary<string, string> getParameters, Dictionary<string, string> headerParameters, out string errorMsg, int pcModuleId = 2, bool resetServiceModuleId = true, bool useOpenSourceURI = false)
        {
            errorMsg = string.Empty;
            // Stays -1 unless GetResponse parsed an error body before throwing.
            int errorCode = -1;
            HttpWebResponse httpWebResponse = null;
            WebApiClientException webApiClientException = new WebApiClientException();

            try
            {
                httpWebResponse = GetResponse(httpVerb, jsonPostInput, resource, getParameters, headerParameters, pcModuleId, resetServiceModuleId, out errorCode, useOpenSourceURI);

                currentFailedAttempts = 0;
            }
            catch (WebApiClientException ex)
            {
                webApiClientException = ex;
                // Rethrown at once with no retry, ahead of the authentication test. These are
                // substring checks, so 'ErrorCode: 560' or 'ErrorCode: 810' also match.
                if ((ex.Message.Contains("ErrorCode: 81") || ex.Message.Contains("ErrorCode: 56")))
                {
                    throw ex;
                }
                if (IsAuthenticationError(errorCode) && NodeAuthenticator.AuthenticationAction != null && NodeAuthenticator.CurrentUser != null && currentFailedAttempts < maxRetryAttempts)
                {
                    currentFailedAttempts++;
                    NodeAuthenticator.AuthenticationAction.Invoke();
                    httpWebResponse = GetResponse(httpVerb, jsonPostInput, resource, getParameters, headerParameters, pcModuleId, resetServiceModuleId, out errorCode, useOpenSourceURI);
                    // If the repeat gets a code 56 or 86 error, GetResponse returns that error
                    // response instead of throwing; this check turns it into an exception with its
                    // status. On a first attempt, the same codes come back as a normal return with
                    // no retry.
                    if (httpWebResponse != null && httpWebResponse.StatusCode != HttpStatusCode.OK && httpWebResponse.StatusCode != HttpStatusCode.Created)
                        throw new WebApiClientException() { Status = httpWebResponse.StatusCode };
                }
            }

            if (httpWebResponse == null)
                throw webApiClientException;

            return httpWebResponse;
        }

        /// <summary>
        /// Adds the authenticator's TenentAppID as a ModuleID query parameter, creating the
        /// dictionary only when there is an ID to add. With an empty ID the argument is returned as
        /// passed, possibly null. Dictionary.Add throws ArgumentException if ModuleID is already
        /// present, so calling this twice on the same set fails.
        /// </summary>
        internal Dictionary<string, string> AppendModuleGetParam(ref Dictionary<string, string> ParamSet)
        {
            if (!string.IsNullOrEmpty(NodeAuthenticator.TenentAppID))
            {
                if (ParamSet == null)
                {
                    ParamSet = new Dictionary<string, string>();
                }
                ParamSet.Add("ModuleID", NodeAuthenticator.TenentAppID);
            }

            return ParamSet;
        }

        /// <summary>
        /// Always targets CurrentHost.ServiceUri and always sends the ModuleId header when
        /// TenentAppID is set. Success returns the open response for the caller to read and
        /// dispose. An HTTP error with a response becomes a WebApiClientException with the parsed
        /// error text and status; any other failure is logged and rethrown unchanged.
        /// </summary>
        internal HttpWebResponse GetResponseClient(string httpVerb, string jsonPostInput, string resource
           , Dictionary<string, string> getParameters, Dictionary<string, string> headerParameters)
        {
            try
            {
                if (getParameters != null)
                {
                    // Query parameters are appended before the request is created;
                    // AddEncodedParameters always begins them with '?', whatever resource already
                    // holds.
                    resource = AddEncodedParameters(resource, getParameters);
                }

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(NodeAuthenticator.CurrentHost.ServiceUri + resource);

                if (NodeAuthenticator.isStandalone && NodeAuthenticator.Proxy != null)
                    httpWebRequest.Proxy = NodeAuthenticator.Proxy;

                if (headerParameters != null)
                {
                    // Caller headers go in first, and the fixed headers set after this loop
                    // replace any caller value under the same name, since Headers.Set overwrites.
                    // HttpWebRequest rejects restricted names such as Content-Type in Set with
                    // ArgumentException, which the general catch logs and rethrows.
                    foreach (string headerParamter in headerParameters.Keys)
                    {
                        httpWebRequest.Headers.Set(headerParamter, headerParameters[headerParamter]);
                    }
                }

                // Sends the current thread's culture name, for example 'en-US'.
                httpWebRequest.Headers.Set("Accept-Language", Thread.CurrentThread.CurrentCulture.ToString());

                if (NodeAuthenticator.isStandalone)
                {
                    // Only standalone requests ask for gzip, which GetText and GetErrorText
                    // inflate; a response with any other Content-Encoding makes them throw
                    // NotImplementedException.
                    httpWebRequest.Headers.Set("Accept-Encoding", "gzip");
                }

                if (!string.IsNullOrEmpty(NodeAuthenticator.ApiKey))
                {
                    httpWebRequest.Headers.Set(ServiceAPIKey, NodeAuthenticator.ApiKey);
                }

                // Outside standalone mode the server token comes from the logged-in user, falling
                // back to a ServerToken entry in getParameters. That entry was already added to
                // the query string above, so it is sent in both places. Standalone mode sends the
                // authenticator's TokenKey under the 'TokenKey' header instead.
                if (!NodeAuthenticator.isStandalone)
                {
                    var LoggedInUserInfo = GetLoggedinUser();
                    if (LoggedInUserInfo != null && !string.IsNullOrEmpty(LoggedInUserInfo.ServerToken))
                    {
                        httpWebRequest.Headers.Set(ServerToken, LoggedInUserInfo.ServerToken);
                    }
                    else if (getParameters != null && getParameters.ContainsKey(ServerToken))
                    {
                        httpWebRequest.Headers.Set(ServerToken, getParameters[ServerToken].ToString());
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(NodeAuthenticator.TokenKey))
                    {
                        httpWebRequest.Headers.Set(ServiceAuthToken, NodeAuthenticator.TokenKey);
                    }
                }

                if (!string.IsNullOrEmpty(NodeAuthenticator.TenentAppID))
                {
                    httpWebRequest.Headers.Set(ServiceModuleId, NodeAuthenticator.TenentAppID);
                }

                // Verb names are compared case-sensitively. POST and PUT write their body now,
                // because the request stream must be written before GetResponse, and any unmatched
                // verb, such as 'post' or 'GET', leaves HttpWebRequest's default GET.
                if (httpVerb.Equals("POST"))
                {
                    DoPost(httpWebRequest, jsonPostInput);
                }
                if (httpVerb.Equals("PUT"))
                {
                    WriteHttpPutRequest(httpWebRequest, jsonPostInput);
                }
                if (httpVerb.Equals("DELETE"))
                {
                    httpWebRequest.Method = "DELETE";
                }

                // HttpWebRequest throws WebException for 4xx and 5xx statuses, so a normal return
                // here carries a non-error status.
                return (HttpWebResponse)httpWebRequest.GetResponse();
            }
            catch (WebException web_ex_obj)
            {
                // WebException.Response is null when no HTTP reply arrived, as with a failed
                // connection. In that case the fallback text cites status 400 regardless of the
                // cause, and the exception is rethrown as is.
                HttpWebResponse response = web_ex_obj.Response as HttpWebResponse;
                int errorCode = -1;
                string httpError = response != null ? GetErrorText(response, out errorCode) :
                    "HTTP status code [" + BadRequestStatusCode.ToString() + "], HTTP status message [" + BadRequest + "], " + web_ex_obj.Message;
                //Log error 
                LogManager.Trace("JaldeRioWebApi.GetResponse", TraceCategoryType.General, web_ex_obj.Message + "-" + httpError);
                // Example: a 401 with body {"ErrorCode": 3, "ErrorMessage": "x"} becomes a
                // WebApiClientException with message 'ErrorCode: 3 ErrorMessage: x' and Status
                // Unauthorized.
                if (response != null)
                    throw new WebApiClientException(httpError, web_ex_obj) { Status = response.StatusCode };
                else
                    throw;
            }
            catch (Exception ex)
            {
                string httpError = "HTTP status code [" + BadRequestStatusCode.ToString() + "], HTTP status message [" + BadRequest + "], " + ex.Message;
                //Log error 
                LogManager.Trace("JaldeRioWebApi.GetResponse", TraceCategoryType.General, ex.Message + "-" + httpError);

                // Rethrown with its original type, so the Invoke methods, which catch only
                // WebApiClientException, pass it on untouched.
                throw;
            }
        }

        /// <summary>
        /// Like GetResponseClient, but it chooses among three base addresses and lets the caller
        /// suppress the ModuleId header. It reports the parsed error code through errorCode and
        /// returns, rather than throws, for error codes 56 and 86.
        /// </summary>
        internal HttpWebResponse GetResponse(string httpVerb, string jsonPostInput, string resource
            , Dictionary<string, string> getParameters, Dictionary<string, string> headerParameters, int pcModuleId, bool resetServiceModuleId, out int errorCode, bool useOpenSourceURI)
        {
            try
            {
                // Assigned first inside the try so the out parameter is set on every path; it
                // stays -1 on success.
                errorCode = -1;
                // Any int casts to PCModule without a check. Only RENTANO selects ServiceUri;
                // every other value, undefined ones included, selects SkysiteInfoLinkApiUri.
                PCModule currentModule = (PCModule)pcModuleId;
                if (getParameters != null)
                {
                    resource = AddEncodedParameters(resource, getParameters);
                }

                HttpWebRequest httpWebRequest;
                // useOpenSourceURI overrides the module choice entirely.
                if (!useOpenSourceURI)
                {
                    httpWebRequest = currentModule == PCModule.RENTANO ? (HttpWebRequest)WebRequest.Create(NodeAuthenticator.CurrentHost.ServiceUri + resource) : (HttpWebRequest)WebRequest.Create(NodeAuthenticator.CurrentHost.SkysiteInfoLinkApiUri + resource);
                }
                else
                {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(NodeAuthenticator.CurrentHost.OpenSourceUri + resource);
                }
                if (NodeAuthenticator.isStandalone && NodeAuthenticator.Proxy != null)
                    httpWebRequest.Proxy = NodeAuthenticator.Proxy;

                if (headerParameters != null)
                {
                    foreach (string headerParamter in headerParameters.Keys)
                    {
                        httpWebRequest.Headers.Set(headerParamter, headerParameters[headerParamter]);
                    }
                }

                httpWebRequest.Headers.Set("Accept-Language", Thread.CurrentThread.CurrentCulture.ToString());

                if (NodeAuthenticator.isStandalone)
                {
                    httpWebRequest.Headers.Set("Accept-Encoding", "gzip");
                }

                if (!string.IsNullOrEmpty(NodeAuthenticator.ApiKey))
                {
                    httpWebRequest.Headers.Set(ServiceAPIKey, NodeAuthenticator.ApiKey);
                }

                if (!NodeAuthenticator.isStandalone)
                {
                    var LoggedInUserInfo = GetLoggedinUser();
                    if (LoggedInUserInfo != null && !string.IsNullOrEmpty(LoggedInUserInfo.ServerToken))
                    {
                        httpWebRequest.Headers.Set(ServerToken, LoggedInUserInfo.ServerToken);
                    }
                    else if (getParameters != null && getParameters.ContainsKey(ServerToken))
                    {
                        httpWebRequest.Headers.Set(ServerToken, getParameters[ServerToken].ToString());
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(NodeAuthenticator.TokenKey))
                    {
                        httpWebRequest.Headers.Set(ServiceAuthToken, NodeAuthenticator.TokenKey);
                    }
                }

                // With resetServiceModuleId false no ModuleId header is added here, though a
                // caller header of that name from headerParameters still goes out.
                if (resetServiceModuleId && !string.IsNullOrEmpty(NodeAuthenticator.TenentAppID))
                {
                    httpWebRequest.Headers.Set(ServiceModuleId, NodeAuthenticator.TenentAppID);
                }

                if (httpVerb.Equals("POST"))
                {
                    DoPost(httpWebRequest, jsonPostInput);
                }
                if (httpVerb.Equals("PUT"))
                {
                    WriteHttpPutRequest(httpWebRequest, jsonPostInput);
                }
                if (httpVerb.Equals("DELETE"))
                {
                    httpWebRequest.Method = "DELETE";
                }

                return (HttpWebResponse)httpWebRequest.GetResponse();
            }
            catch (WebException web_ex_obj)
            {
                HttpWebResponse response = web_ex_obj.Response as HttpWebResponse;
                errorCode = -1;
                // Logs the stack trace first, then a second entry with the message, the formatted
                // error text and the parsed code.
                LogManager.Trace(string.Format("HttpHelperNode: GetResponse - WebException - {0}", web_ex_obj.StackTrace)
                  , TraceCategoryType.General);
                string httpError = response != null ? GetErrorText(response, out errorCode) :
                    "HTTP status code [" + BadRequestStatusCode.ToString() + "], HTTP status message [" + BadRequest + "], " + web_ex_obj.Message;
                //Log error 
                LogManager.Trace(string.Format("HttpHelperNode: GetResponse - WebException - {0} :: HTTPError - {1} :: ErrorCode - {2}", web_ex_obj.Message, httpError, errorCode)
                   , TraceCategoryType.General);

                // For these two codes the error response is handed back like a success, so the
                // caller receives a non-2xx HttpWebResponse whose body GetErrorText has already
                // read. Only StatusCode and errorCode remain useful to the caller.
                if (errorCode == 56 || errorCode == 86)
                {
                    return response;
                }

                if (response != null)
                    throw new WebApiClientException(httpError, web_ex_obj) { Status = response.StatusCode };
                else
                    throw;
            }
            catch (Exception ex)
            {
                string httpError = "HTTP status code [" + BadRequestStatusCode.ToString() + "], HTTP status message [" + BadRequest + "], " + ex.Message;
                //Log error 
                LogManager.Trace(string.Format("HttpHelperNode: GetResponse - Exception - {0} :: HTTPError - {1}", ex.Message, httpError)
                    , TraceCategoryType.General);
                throw;
            }
        }

        /// <summary>
        /// Retry wrapper for GetResponseWorkflow that uses the text-based IsAuthenticationError,
        /// the same shared counter and the same single repeat as InvokeServiceClient.
        /// </summary>
        internal HttpWebResponse InvokeServiceWorkflow(string resource, string httpVerb, string jsonPostInput
           , Dictionary<string, string> getParameters, Dictionary<string, string> headerParameters, out string errorMsg, int pcModuleId = 2)
        {
            errorMsg = string.Empty;
            HttpWebResponse httpWebResponse = null;
            WebApiClientException webApiClientException = new WebApiClientException();

            try
            {
                httpWebResponse = GetResponseWorkflow(httpVerb, jsonPostInput, resource, getParameters, headerParameters, pcModuleId);
                currentFailedAttempts = 0;
            }
            catch (WebApiClientException ex)
            {
                webApiClientException = ex;
                if (IsAuthenticationError(ex.Message) && NodeAuthenticator.AuthenticationAction != null && NodeAuthenticator.CurrentUser != null && currentFailedAttempts < maxRetryAttempts)
                {
                    currentFailedAttempts++;
                    NodeAuthenticator.AuthenticationAction.Invoke();
                    httpWebResponse = GetResponseWorkflow(httpVerb, jsonPostInput, resource, getParameters, headerParameters, pcModuleId);
                    if (httpWebResponse != null && httpWebResponse.StatusCode != HttpStatusCode.OK && httpWebResponse.StatusCode != HttpStatusCode.Created)
                        throw new WebApiClientException() { Status = httpWebResponse.StatusCode };
                }
            }

            if (httpWebResponse == null)
                throw webApiClientException;

            return httpWebResponse;
        }

        /// <summary>
        /// Sends to resource as a full address with no host prefix. It adds a URL-encoded JSON
        /// clientInvokeData header built from headerParameters["ClientIdentifier"], the user's
        /// server token and a fixed module name. headerParameters must be non-null and hold
        /// ClientIdentifier; otherwise the lookup throws, and the general catch logs and rethrows.
        /// </summary>
        internal HttpWebResponse GetResponseWorkflow(string httpVerb, string jsonPostInput, string resource
            , Dictionary<string, string> getParameters, Dictionary<string, string> headerParameters, int pcModuleId)
        {
            string newclientInvokeHeader = string.Empty;
            try
            {

                PCModule currentModule = (PCModule)pcModuleId;
                if (getParameters != null)
                {
                    resource = AddEncodedParameters(resource, getParameters);
                }

                HttpWebRequest httpWebRequest;
                // Both branches create the request from resource alone, so pcModuleId does not
                // change the address here.
                httpWebRequest = currentModule == PCModule.RENTANO ? (HttpWebRequest)WebRequest.Create(resource) : (HttpWebRequest)WebRequest.Create(resource);

                if (NodeAuthenticator.isStandalone && NodeAuthenticator.Proxy != null)
                    httpWebRequest.Proxy = NodeAuthenticator.Proxy;

                if (headerParameters != null)
                {
                    foreach (string headerParamter in headerParameters.Keys)
                    {
                        httpWebRequest.Headers.Set(headerParamter, headerParameters[headerParamter]);
                    }
                }

                httpWebRequest.Headers.Set("Accept-Language", Thread.CurrentThread.CurrentCulture.ToString());
                // Set to the enum name of pcModuleId, and an undefined value prints as its number.
                // If TenentAppID is non-empty, this header is replaced further down, since
                // ServiceModuleId is the same header name.
                httpWebRequest.Headers.Set("ModuleId", ((PCModule)pcModuleId).ToString());


                CustomWorkflow.Models.ClientInvokeData ClientInvkData = new ClientInvokeData();
                ClientInvkData.ClientInvokeHeader = new List<KeyValuePair<string, string>>();
                ClientInvkData.ClientIdentifier = headerParameters["ClientIdentifier"];

                var LoggedInUserDetails = GetLoggedinUser();
                // The token is null whenever no user is returned, and Json.NET writes that pair's
                // Value as null.
                ClientInvkData.ClientInvokeHeader.Add(new KeyValuePair<string, string>("ServerToken", LoggedInUserDetails?.ServerToken));
                // The module name inside the payload is fixed at RENTANO whatever pcModuleId was.
                ClientInvkData.ClientInvokeHeader.Add(new KeyValuePair<string, string>("ModuleId", "RENTANO"));
                ClientInvkData.ClientInvokeHeader.Add(new KeyValuePair<string, string>("ClientIdentifier", headerParameters["ClientIdentifier"]));

                newclientInvokeHeader = JsonConvert.SerializeObject(ClientInvkData);
                // URL-encoded so the JSON's quotes and braces fit in a header value; for example
                // '{' goes out as '%7b' and '"' as '%22'.
                httpWebRequest.Headers.Set("clientInvokeData", HttpUtility.UrlEncode(newclientInvokeHeader));

                if (NodeAuthenticator.isStandalone)
                {
                    httpWebRequest.Headers.Set("Accept-Encoding", "gzip");
                }

                if (!string.IsNullOrEmpty(NodeAuthenticator.ApiKey))
                {
                    httpWebRequest.Headers.Set(ServiceAPIKey, NodeAuthenticator.ApiKey);
                }

                if (!NodeAuthenticator.isStandalone)
                {
                    var LoggedInUserInfo = GetLoggedinUser();
                    if (LoggedInUserInfo != null && !string.IsNullOrEmpty(LoggedInUserInfo.ServerToken))
                    {
                        httpWebRequest.Headers.Set(ServerToken, LoggedInUserInfo.ServerToken);
                    }
                    else if (getParameters != null && getParameters.ContainsKey(ServerToken))
                    {
                        httpWebRequest.Headers.Set(ServerToken, getParameters[ServerToken].ToString());
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(NodeAuthenticator.TokenKey))
                    {
                        httpWebRequest.Headers.Set(ServiceAuthToken, NodeAuthenticator.TokenKey);
                    }
                }

                if (!string.IsNullOrEmpty(NodeAuthenticator.TenentAppID))
                {
                    httpWebRequest.Headers.Set(ServiceModuleId, NodeAuthenticator.TenentAppID);
                }

                if (httpVerb.Equals("POST"))
                {
                    DoPost(httpWebRequest, jsonPostInput);
                }
                if (httpVerb.Equals("PUT"))
                {
                    WriteHttpPutRequest(httpWebRequest, jsonPostInput);
                }
                if (httpVerb.Equals("DELETE"))
                {
                    httpWebRequest.Method = "DELETE";
                }

                return (HttpWebResponse)httpWebRequest.GetResponse();
            }
            catch (WebException web_ex_obj)
            {
                HttpWebResponse response = web_ex_obj.Response as HttpWebResponse;
                int errorCode = -1;
                string httpError = response != null ? GetErrorText(response, out errorCode) :
                    "HTTP status code [" + BadRequestStatusCode.ToString() + "], HTTP status message [" + BadRequest + "], " + web_ex_obj.Message;
                //Log error 
                LogManager.Trace("JaldeRioWebApi.GetResponse", TraceCategoryType.General, web_ex_obj.Message + "-" + httpError);
                if (response != null)
                    throw new WebApiClientException(httpError, web_ex_obj) { Status = response.StatusCode };
                else
                    throw;
            }
            catch (Exception ex)
            {
                string httpError = "HTTP status code [" + BadRequestStatusCode.ToString() + "], HTTP status message [" + BadRequest + "], " + ex.Message;
                //Log error 
                LogManager.Trace("JaldeRioWebApi.GetResponse", TraceCategoryType.General, ex.Message + "-" + httpError);
                throw;
            }
        }
        #region private methods

        /// <summary>
        /// Appends '?' and then key=value pairs joined by '&amp;' in dictionary enumeration order,
        /// encoding values with HttpUtility.UrlEncode but leaving keys as given. Example: 'items'
        /// with {id: '7', q: 'a b'} gives 'items?id=7&amp;q=a+b'. An empty dictionary returns
        /// restAPI unchanged, since the '?' is added only inside the loop.
        /// </summary>
        private string AddEncodedParameters(string restAPI, Dictionary<string, string> parameters)
        {
            if (parameters == null)
                return restAPI;

            bool firstIter = true;
            StringBuilder restAPIBuilder = new StringBuilder(restAPI);
            foreach (string key in parameters.Keys)
            {
                if (firstIter)
                {
                    restAPIBuilder.Append("?");
                    firstIter = false;
                }
                else
                    restAPIBuilder.Append("&");

                restAPIBuilder.Append(key).Append("=").Append(HttpUtility.UrlEncode(parameters[key]));
            }

            return restAPIBuilder.ToString();
        }

        /// <summary>
        /// Sets the method and JSON content type, then writes the UTF-8 bytes. ContentLength is the
        /// byte count, not the character count, so 'é' counts as 2. Null or empty input sends a
        /// zero-length body without opening the request stream.
        /// </summary>
        private void WriteHttpPutRequest(HttpWebRequest httpWebRequest, string jsonInput)
        {
            httpWebRequest.Method = "PUT";
            httpWebRequest.ContentType = "application/json";

            if (string.IsNullOrEmpty(jsonInput))
            {
                httpWebRequest.ContentLength = 0;
                return;
            }

            var data = Encoding.UTF8.GetBytes(jsonInput);
            httpWebRequest.ContentLength = data.Length;

            var dataStream = httpWebRequest.GetRequestStream();
            dataStream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Same body handling as WriteHttpPutRequest with method POST. It must run before
        /// GetResponse, because the request stream cannot be opened once the response has been
        /// requested.
        /// </summary>
        private void DoPost(HttpWebRequest httpRequest, string jsonstring)
        {
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/json";

            if (string.IsNullOrEmpty(jsonstring))
            {
                httpRequest.ContentLength = 0;
                return;
            }

            byte[] encodedBytes = Encoding.UTF8.GetBytes(jsonstring);

            httpRequest.ContentLength = encodedBytes.Length;

            Stream dataStream = httpRequest.GetRequestStream();

            dataStream.Write(encodedBytes, 0, encodedBytes.Length);

        }
        #endregion

        #region Get Response Text

        /// <summary>
        /// Reads the whole body as text, inflating it when Content-Encoding is gzip and reading it
        /// directly when the header is absent. Any other encoding value, 'identity' included,
        /// throws NotImplementedException. StreamReader's default UTF-8 decoding is used rather
        /// than the response charset, and the result is trimmed.
        /// </summary>
        public static string GetText(HttpWebResponse response)
        {
            string strResult = string.Empty;
            if (response.Headers.AllKeys.Contains("Content-Encoding"))
            {
                if (response.Headers["Content-Encoding"].Equals("gzip"))
                {
                    using (GZipStream gzipStream = new GZipStream(response.GetResponseStream(), CompressionMode.Decompress))
                    {
                        using (StreamReader streamReader = new StreamReader(gzipStream))
                        {
                            strResult = streamReader.ReadToEnd();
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
                using (Stream responseStream = response.GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(responseStream))
                    {
                        strResult = streamReader.ReadToEnd();
                    }
                }
            }

            return strResult.Trim();
        }

        /// <summary>
        /// Reads the error body the same way, then tries to read ErrorCode and ErrorMessage from it
        /// as JSON and rewrite it in the form that IsAuthenticationError(string) and
        /// InvokeService's code checks search for. If the body is not a JSON object with an
        /// ErrorCode field, the exception is swallowed, the raw body is kept and errorCode stays
        /// -1. A present but non-numeric ErrorCode makes TryParse set errorCode to 0.
        /// </summary>
        public string GetErrorText(HttpWebResponse response, out int errorCode)
        {
            string strResult = string.Empty;
            errorCode = -1;
            if (response.Headers.AllKeys.Contains("Content-Encoding"))
            {
                if (response.Headers["Content-Encoding"].Equals("gzip"))
                {
                    using (GZipStream gzipStream = new GZipStream(response.GetResponseStream(), CompressionMode.Decompress))
                    {
                        using (StreamReader streamReader = new StreamReader(gzipStream))
                        {
                            strResult = streamReader.ReadToEnd();
                            try
                            {
                                // Example: {"ErrorCode": 4, "ErrorMessage": "x"} becomes
                                // 'ErrorCode: 4 ErrorMessage: x' with errorCode 4; a missing
                                // ErrorMessage leaves an empty message part.
                                dynamic httpError = JsonConvert.DeserializeObject<object>(strResult);
                                strResult = "ErrorCode: " + httpError.ErrorCode.ToString() + " ErrorMessage: " + httpError.ErrorMessage;
                                int.TryParse(httpError.ErrorCode.ToString(), out errorCode);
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
                using (Stream errorResponseStream = response.GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(errorResponseStream))
                    {
                        strResult = streamReader.ReadToEnd();
                        try
                        {
                            dynamic httpError = JsonConvert.DeserializeObject<object>(strResult);
                            strResult = "ErrorCode: " + httpError.ErrorCode.ToString() + " ErrorMessage: " + httpError.ErrorMessage;
                            int.TryParse(httpError.ErrorCode.ToString(), out errorCode);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return strResult.Trim();
        }
        #endregion


        /// <summary>
        /// Header names shared by the three Get methods: standalone token, API key, tenant app ID
        /// and non-standalone server token, in that order.
        /// </summary>
        private static string ServiceAuthToken = "TokenKey";
        private static string ServiceAPIKey = "ApiKey";
        private static string ServiceModuleId = "ModuleId";
        private static string ServerToken = "ServerToken";
    }
}
