using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Holds the client's session with the JaldeRio service: the host it talks to, the signed-in user and
    /// the token sent with every call, the proxy; signs users in and out.
    /// </summary>
    public static class Authenticator
    {
        /// <summary>
        /// Initialize looks up the base address under this prefix plus the server key, e.g. server
        /// "Main" reads "CollaborateServer.Main".
        /// </summary>
        private const string ServerSettingPrefix = "CollaborateServer.";
        private const string UserResource = "/User";

        /// <summary>
        /// Called when the service refuses the token (the user has to sign in again).
        /// </summary>
        public static Action AuthenticationAction;

        /// <summary>
        /// Called when the service refuses the client's address (OutofIPEventArgs).
        /// </summary>
        public static EventHandler InvalidIPAccessAction;

        public static HostMap CurrentHost { get; private set; }

        public static User CurrentUser { get; private set; }

        public static string CurrentContactIdentifier { get; private set; }

        /// <summary>
        /// Replaced by every successful sign-in and cleared by LogoutUser.
        /// </summary>
        public static string TokenKey { get; set; }

        public static string ApiKey { get; set; }

        public static string TenentAppID { get; set; }

        public static int AppSource { get; private set; }

        public static string ModuleNameExtention { get; private set; }

        /// <summary>
        /// Keeps the last value LoginUser set, even when that sign-in failed.
        /// </summary>
        public static bool isStandalone { get; set; } = true;

        public static bool IsExpirable { get; set; }

        public static bool SendWebLog { get; set; }

        public static bool UseOpenSourceURL { get; set; }

        public static WebProxy Proxy { get; private set; }

        /// <summary>
        /// Points the client at the service that the server key names: appSetting "CollaborateServer.{server}"
        /// holds its base address.
        /// </summary>
        /// <param name="server">The server key</param>
        /// <param name="appSourceHeader">The application source sent when signing in</param>
        /// <param name="useOpenSourceURL">Whether uploads are recorded through the open source service</param>
        /// <param name="moduleNameExtention">The module name extension of this client</param>
        /// <param name="sendWebLogs">Whether call timings and log entries go to the web log</param>
        public static void Initialize(string server, int appSourceHeader, bool useOpenSourceURL, string moduleNameExtention, bool sendWebLogs)
        {
            string baseUri = ConfigurationManager.AppSettings[ServerSettingPrefix + server];
            // ServiceUri, SelviVanApiUri and UploadUri stay relative, while OpenSourceUri and
            // WebLogUri are absolute: base "X" gives "X/weblog". A missing setting leaves baseUri
            // null.
            CurrentHost = new HostMap(baseUri)
            {
                ServiceUri = "/api",
                SelviVanApiUri = "/api",
                UploadUri = "/upload",
                AutoLoginUri = "/AutoLogin?ci={0}&url={1}",
                OpenSourceUri = baseUri + "/opensource",
                WebLogUri = baseUri + "/weblog"
            };
            AppSource = appSourceHeader;
            UseOpenSourceURL = useOpenSourceURL;
            ModuleNameExtention = moduleNameExtention;
            SendWebLog = sendWebLogs;
        }

        /// <summary>
        /// Sets the proxy of every call: none, the system's, or the given server.
        /// </summary>
        public static void SetProxy(bool useDefault, bool enabled, string address, string port, bool bypassLocal, string userName, string password, string domain)
        {
            // A disabled proxy wins over useDefault; Proxy null means calls go direct.
            if (!enabled)
            {
                Proxy = null;
            }
            else if (useDefault)
            {
                // Asks the system proxy which address it would use for the service; when it
                // returns none or the service address itself, no proxy is set.
                Uri service = new Uri(CurrentHost.ServiceUri);
                Uri proxyUri = WebRequest.GetSystemWebProxy().GetProxy(service);
                Proxy = proxyUri == null || proxyUri == service ? null : new WebProxy(proxyUri, bypassLocal) { UseDefaultCredentials = true };
            }
            else
            {
                // The port is appended only when given: address "proxy" and port "8080" give
                // "proxy:8080". Credentials are set only with a user name.
                Proxy = new WebProxy(string.IsNullOrEmpty(port) ? address : address + ":" + port, bypassLocal);
                if (!string.IsNullOrEmpty(userName))
                {
                    Proxy.Credentials = new NetworkCredential(userName, password, domain);
                }
            }
        }

        /// <summary>
        /// Signs a user in with e-mail and password.
        /// </summary>
        /// <param name="email">The login</param>
        /// <param name="password">The password</param>
        /// <param name="isStandaloneClient">true for a desktop client (token in the TokenKey header)</param>
        /// <param name="isCacheEnabled">Not used: the password is always checked by the service</param>
        public static LoginUserResponse LoginUser(string email, string password, bool isStandaloneClient, bool isCacheEnabled)
        {
            isStandalone = isStandaloneClient;
            return SignIn("/Login", new { Email = email, Password = password, AppSource = AppSource });
        }

        /// <summary>
        /// Signs in the user that a share registered (a guest), with the share's link.
        /// </summary>
        public static GetUserDetailsResponse LoginRENTANOUser(string loginId, string password, string hyperLink, int? minutesExpired, bool isGuestUser, int shareResponseStatus = 0)
        {
            // Guest sign-in posts to the same /Login resource with the share fields added; on
            // success it starts a session like LoginUser.
            LoginUserResponse login = SignIn("/Login", new { Email = loginId, Password = password, HyperLink = hyperLink, MinutesExpired = minutesExpired, IsGuestUser = isGuestUser, ShareResponseStatus = shareResponseStatus, AppSource = AppSource });
            if (login.Status != ResponseStatus.Successful)
            {
                return new GetUserDetailsResponse { Status = login.Status, Error = login.Error, HttpStatusCode = login.HttpStatusCode };
            }

            return new GetUserDetailsResponse(new UserDetails { CurrentUser = CurrentUser }) { Status = login.Status, HttpStatusCode = login.HttpStatusCode };
        }

        /// <summary>
        /// Checks the signed-in user's PIN.
        /// </summary>
        public static LoginUserResponse ValidatePIN(string pin, int appId)
        {
            // startsSession is false, so the current token and user are kept whatever the reply
            // holds.
            return Call("/ValidatePIN", new { PIN = pin, AppId = appId }, false);
        }

        /// <summary>
        /// Gets where a single sign-on user signs in.
        /// </summary>
        public static SSOClientDetailsResponse ValidateEmailandGetSSOClientDetails(string email, int appSource)
        {
            var helper = new HttpHelper(1);
            try
            {
                string error;
                var query = new Dictionary<string, string> { { "email", email }, { "appSource", appSource.ToString() } };
                using (HttpWebResponse response = helper.InvokeService(UserResource + "/GetSSOClientDetails", "GET", null, query, null, out error))
                {
                    // Any reply that reaches here is marked Successful; a body that deserializes
                    // to null still yields an empty response.
                    var details = JsonConvert.DeserializeObject<SSOClientDetailsResponse>(HttpHelper.GetText(response)) ?? new SSOClientDetailsResponse();
                    details.Status = ResponseStatus.Successful;
                    return details;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Authenticator.ValidateEmailandGetSSOClientDetails - " + ex.Message, Severity.Error);
                // The helper's error text, when present, is preferred to the exception message.
                return new SSOClientDetailsResponse { Status = ResponseStatus.Failed, Error = new Exception(helper.LastErrorText ?? ex.Message) };
            }
        }

        /// <summary>
        /// Signs a single sign-on user in again with the token of the last session.
        /// </summary>
        public static LoginUserResponse AutoLoginSSOUser(string email, string tokenKey, bool isCacheEnabled)
        {
            return SignIn("/AutoLoginSSO", new { Email = email, TokenKey = tokenKey });
        }

        /// <summary>
        /// Signs a single sign-on user in with the identity provider's SAML response.
        /// </summary>
        public static LoginUserResponse AuthorizeSAMLResponse(string email, string samlResponse, int appSource, bool isCacheEnabled)
        {
            return SignIn("/AuthorizeSAMLResponse", new { Email = email, SAMLResponse = samlResponse, AppSource = appSource });
        }

        /// <summary>
        /// Signs the user out and forgets the session.
        /// </summary>
        public static void LogoutUser()
        {
            // A failed logout call is only logged as a warning; the finally block clears token,
            // user and contact either way.
            try
            {
                string error;
                using (new HttpHelper(1).InvokeService(UserResource + "/Logout", "POST", null, null, null, out error))
                {
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Authenticator.LogoutUser - " + ex.Message, Severity.Warn);
            }
            finally
            {
                TokenKey = null;
                CurrentUser = null;
                CurrentContactIdentifier = null;
            }
        }

        private static LoginUserResponse SignIn(string resource, object body)
        {
            return Call(resource, body, true);
        }

        /// <summary>
        /// Posts body as JSON to "/User" plus resource. With startsSession, a successful reply
        /// replaces token, user and contact identifier; errors raised before the reply is read
        /// leave the session as it was.
        /// </summary>
        private static LoginUserResponse Call(string resource, object body, bool startsSession)
        {
            var helper = new HttpHelper(1);
            try
            {
                string error;
                using (HttpWebResponse response = helper.InvokeService(UserResource + resource, "POST", JsonConvert.SerializeObject(body), null, null, out error))
                {
                    string text = HttpHelper.GetText(response);
                    // An empty body gives an empty response instead of null, so the status fields
                    // can be set.
                    var result = (string.IsNullOrEmpty(text) ? null : JsonConvert.DeserializeObject<LoginUserResponse>(text)) ?? new LoginUserResponse();
                    result.Status = ResponseStatus.Successful;
                    result.HttpStatusCode = response.StatusCode;
                    if (startsSession)
                    {
                        TokenKey = result.TokenKey;
                        // The user is read from the same body as the response, so one reply
                        // carries both the token and the user fields.
                        CurrentUser = JsonConvert.DeserializeObject<User>(text);
                        CurrentContactIdentifier = CurrentUser.ContactIdentifier;
                    }

                    return result;
                }
            }
            catch (WebApiClientException ex)
            {
                // WebApiClientException carries the HTTP status. When the helper's error text is
                // JSON it is merged into the response, filling fields the service sent; text that
                // isn't JSON is ignored here and kept in Error.
                var result = new LoginUserResponse { Status = ResponseStatus.Failed, HttpStatusCode = ex.Status, Error = new Exception(helper.LastErrorText ?? ex.Message) };
                if (helper.LastErrorText != null)
                {
                    try
                    {
                        JsonConvert.PopulateObject(helper.LastErrorText, result);
                    }
                    catch (JsonException)
                    {
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // Other exceptions are logged and returned without an HTTP status.
                Log.WriteLog("Authenticator" + resource + " - " + ex.Message, Severity.Error);
                return new LoginUserResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }
    }
}
