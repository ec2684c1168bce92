/*
 * Adapts a remote collaboration web service to the IStorageProvider contract, and is exported
 * through MEF so a host can discover it. The constructor configures the static Authenticator from
 * appSettings. It also wires events from proxy, uploader and Authenticator into the delegate
 * properties the host assigns, so notifications reach the host only once those delegates are set.
 * Sign-in goes through LoginUser, LoginViaSSO or ValidatePIN, which turn service responses and
 * error JSON into LoginResponse values and update the container display names. LinkUser must then
 * succeed before any change-set, unlink or log-zip call, because it is what builds changeproxy.
 * Most other members forward to proxy or uploader and wrap the returned SDK entities in
 * Collaborate* adapter types, returning null, false or an empty list on failure, though a few
 * throw instead.
 */
namespace Dalnotix.Synchronization.Collaborate
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Configuration;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using Alphaleonis.Win32.Filesystem;
    using JaldeRio.WebApi.sdk;
    using JaldeRio.WebApi.sdk.Entities;
    using Newtonsoft.Json;
    using Dalnotix.StorageProviders.Collaborate.Entities;
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Common.Exceptions;
    using Dalnotix.Synchronization.Common.Storage;
    using Dalnotix.Synchronization.Common.Storage.Entities;
    using ChangeItem = JaldeRio.WebApi.sdk.Entities.ChangeItem;
    using Folder = JaldeRio.WebApi.sdk.Entities.Folder;
    using ObjectType = JaldeRio.WebApi.sdk.Entities.ObjectType;
    using UploadFileInformation = ChunkClient.dao.UploadFileInformation;

    #endregion

    /// <summary>
    /// The Storage Provider for DalnoTix Collaborate.
    /// </summary>
    [Export(typeof(IStorageProvider))]
    public class CollaborateStorageProvider : IStorageProvider
    {
        /// <summary>
        /// App-source code sent with SSO lookups, download URLs, document details, item listings
        /// and change-set requests; LoginViaSSO uses the same value as a literal.
        /// </summary>
        private const int APP_SOURCE = 128;

        /// <summary>
        /// Passed only to Authenticator.Initialize in the constructor.
        /// </summary>
        private const int APP_SOURCE_HEADER = 5;

        /// <summary>
        /// The Uploader
        /// </summary>
        private JaldeRioWebUploadAPI uploader;

        /// <summary>
        /// The DalnoTix Collaborate proxy used to communicate with the web service.
        /// </summary>
        private JaldeRioApi proxy;

        /// <summary>
        /// The DalnoTix Sync proxy used to communicate with the web service.
        /// </summary>
        private DalnotixSyncApi changeproxy;

        /// <summary>
        /// Initializes a new instance of the <see cref="CollaborateStorageProvider"/> class.
        /// </summary>
        public CollaborateStorageProvider()
        {
            // Set here and nowhere else; the setter is private, so the value is fixed for the life
            // of the instance.
            this.AllowRootLevelItems = false;

            // Each setting falls back to a literal default when its appSettings key is missing.
            // The two flags go through Convert.ToBoolean, which accepts only "true" or "false"
            // (any case, surrounding whitespace allowed), so any other configured value throws
            // FormatException and construction fails.
            Authenticator.Initialize(ConfigurationManager.AppSettings["CollaborateServer"] != null ? ConfigurationManager.AppSettings["CollaborateServer"].ToString() : "2", APP_SOURCE_HEADER, Convert.ToBoolean(ConfigurationManager.AppSettings["UseOpenSourceURL"] != null ? ConfigurationManager.AppSettings["UseOpenSourceURL"].ToString() : "false"), ConfigurationManager.AppSettings["ModuleNameExtention"] != null ? ConfigurationManager.AppSettings["ModuleNameExtention"].ToString() : ".SKYSITE", Convert.ToBoolean(ConfigurationManager.AppSettings["SendWebLogs"] != null ? ConfigurationManager.AppSettings["SendWebLogs"].ToString() : "false"));
            Authenticator.IsExpirable = false;

            // Default singular and plural display names; a successful login may replace them with
            // the account's custom terms.
            ContainerName = "Collection";
            ContainerNamePlural = "Collections";
            // ValidatePIN sends this value with every PIN check; the private setter means it is
            // not changed outside this class.
            this.AppId = 1;

            // Created before any handler is attached below, since the FileCompleted and FileError
            // subscriptions need an instance.
            this.uploader = new JaldeRioWebUploadAPI();

            // Subscribed once per provider instance. A non-empty ProxyType enables the proxy with
            // the type prefixed to the server string by plain concatenation, while an empty or
            // null type clears every proxy setting.
            EventManager.ProxyAdded += (o, e) =>
                {
                    ProxyEventArgs args = e as ProxyEventArgs;
                    if (args != null)
                    {
                        if (!string.IsNullOrEmpty(args.ProxyType))
                        {
                            Authenticator.SetProxy(args.UseDefault, true, args.ProxyType + args.ProxyServer, args.ProxyPort, args.ProxyBypassLocal, args.ProxyUsername, args.ProxyPassword, args.ProxyDomain);
                        }
                        else
                        {
                            Authenticator.SetProxy(false, false, null, null, false, null, null, null);
                        }
                    }
                };

            // Built with an empty string argument; every proxy-backed member of this class uses
            // this single instance.
            this.proxy = new JaldeRioApi(string.Empty);

            // Upload completions from both uploader and proxy are forwarded to the same
            // UploadSuccess delegate. The delegate is read when the event fires, so a host may
            // assign it after construction; while it is null the notification is dropped.
            // DocumentId is narrowed with an explicit int cast.
            this.uploader.FileCompleted += (o, e) =>
                {
                    FileCompletedEventArgs args = e as FileCompletedEventArgs;
                    if (args != null)
                    {
                        if (this.UploadSuccess != null)
                        {
                            this.UploadSuccess(args.ProjectId, args.FolderId, (int)args.DocumentId, args.DocumentVersion, args.FilePath);
                        }
                    }
                };

            this.proxy.Finished += (o, e) => { };

            // Same forwarding as the uploader's FileCompleted handler, for uploads that run
            // through proxy.
            this.proxy.FileCompleted += (o, e) =>
                {
                    FileCompletedEventArgs args = e as FileCompletedEventArgs;
                    if (args != null)
                    {
                        if (this.UploadSuccess != null)
                        {
                            this.UploadSuccess(args.ProjectId, args.FolderId, (int)args.DocumentId, args.DocumentVersion, args.FilePath);
                        }
                    }
                };

            // Reports per-container progress to ContainerProgress using the project id and
            // percentage carried by the event.
            this.proxy.FileProgress += (o, e) =>
                {
                    FileProgressEventArgs args = e as FileProgressEventArgs;
                    if (args != null)
                    {
                        if (this.ContainerProgress != null)
                        {
                            this.ContainerProgress(args.ProjectId, args.Percentage);
                        }
                    }
                };

            // Uploader failures are classified before reaching UploadFailed. If the error text
            // contains one of the listed server codes, the text is passed through and the third
            // argument is false. Otherwise the local file is checked: present gives
            // "NETWORK_ISSUE", missing gives "FILE_DOES_NOT_EXIST", and the third argument is
            // true. Example: text containing "DUPLICATE_FILE" passes through with false; text with
            // none of the codes, for a file still on disk, becomes "NETWORK_ISSUE" with true.
            this.uploader.FileError += (o, e) =>
                {
                    FileErrorEventArgs args = e as FileErrorEventArgs;
                    string networkError = string.Empty;
                    if (args != null)
                    {
                        if (this.UploadFailed != null)
                        {
                            // A null Error counts as unknown, so it is classified by the file
                            // check below.
                            var isKnownProblem = ((args.Error != null) && ((args.Error.Contains("FILE_SIZE_0")) || (args.Error.Contains("File has been checkout by")) || (args.Error.Contains("FOLDER_NOT_FOUND")) || (args.Error.Contains("FILE_PATH_MISSING")) || (args.Error.Contains("SqlUPDATE_FAILED")) || (args.Error.Contains("FILE_EXTENSION_MISSING")) || (args.Error.Contains("DUPLICATE_FILE")) || (args.Error.Contains("STORAGE_SPACE_EXHAUSTED"))));

                            if (!isKnownProblem)
                            {
                                // File resolves to the imported filesystem library's File type,
                                // since System.IO is not imported here.
                                if (File.Exists(args.FilePath))
                                {
                                    networkError = "NETWORK_ISSUE";
                                }
                                else
                                {
                                    networkError = "FILE_DOES_NOT_EXIST";
                                }
                            }
                            else
                            {
                                networkError = args.Error;
                            }

                            this.UploadFailed(args.FolderId, args.FilePath, !isKnownProblem, networkError);
                        }
                    }
                };

            // Proxy failures skip the classification above: the raw error text is forwarded and
            // the third argument is always true.
            this.proxy.FileError += (o, e) =>
                {
                    FileErrorEventArgs args = e as FileErrorEventArgs;
                    if (args != null)
                    {
                        if (this.UploadFailed != null)
                        {
                            this.UploadFailed(args.FolderId, args.FilePath, true, args.Error);
                        }
                    }
                };

            // When Authenticator signals an authentication error it is logged at error level and
            // forwarded to LoginFailed if the host has set it.
            Authenticator.AuthenticationAction += () =>
                {
                    Log.WriteLog("Authentication error encountered", Severity.ERROR);
                    if (this.LoginFailed != null)
                    {
                        this.LoginFailed();
                    }
                };

            // Out-of-range client IPs are logged, and the event's DisplayMessage is handed to
            // RestrictedIP when the arguments have the expected type.
            Authenticator.InvalidIPAccessAction += (o, e) =>
                {
                    Log.WriteLog("Client out of Allowed IP", Severity.ERROR);

                    OutofIPEventArgs args = e as OutofIPEventArgs;
                    if (args != null)
                    {
                        if (this.RestrictedIP != null)
                        {
                            this.RestrictedIP(args.DisplayMessage);
                        }
                    }
                };
        }

        #region IStorageProvider Members

        /// <inheritdoc/>
        public LoginResponse LoginUser(string email, string password, out int authSecurityMode, out string authenticationFailureMessage, bool iscacheenabled = false)
        {
            // Both out values are set first so every return path, the catch included, leaves them
            // defined: 0 and an empty message unless a branch below overwrites them.
            authSecurityMode = 0;
            authenticationFailureMessage = string.Empty;
            try
            {
                // Any exception from this call or from reading the response is caught at the end
                // of the method and mapped to FAILED.
                LoginUserResponse response = Authenticator.LoginUser(email, password, true, iscacheenabled);
                if (response.Status == ResponseStatus.SUCCESS)
                {
                    // Custom terms are used only when both singular and plural are non-empty;
                    // otherwise both revert to the defaults, so a custom singular is never paired
                    // with a default plural. LoginViaSSO instead keeps the previous value for each
                    // missing term.
                    if (string.IsNullOrEmpty(response.ProjectCustomTerm) || string.IsNullOrEmpty(response.ProjectCustomTermPlural))
                    {
                        ContainerName = "Collection";
                        ContainerNamePlural = "Collections";
                    }
                    else
                    {
                        ContainerName = response.ProjectCustomTerm;
                        ContainerNamePlural = response.ProjectCustomTermPlural;
                    }

                    // EventManager listeners receive the final names after every successful login,
                    // even when they did not change.
                    EventManager.ContainerNameSet(this, ContainerName, ContainerNamePlural);
                    authSecurityMode = response.AuthSecurityMode;
                    return LoginResponse.SUCCESS;
                }
                else
                {
                    // Only these six HTTP statuses lead to error-body parsing; any other failed
                    // status returns FAILED with an empty message.
                    if ((response.HttpStatusCode == HttpStatusCode.Forbidden) || (response.HttpStatusCode == HttpStatusCode.BadGateway) || (response.HttpStatusCode == HttpStatusCode.Unauthorized) || (response.HttpStatusCode == HttpStatusCode.NotFound) || (response.HttpStatusCode == HttpStatusCode.PaymentRequired) || (response.HttpStatusCode == HttpStatusCode.NotAcceptable))
                    {
                        string errorMessage = string.Empty;
                        ErrorInfo errorinfo = null;

                        // With no Error object, errorinfo stays null and control falls to the
                        // remaining-attempts message below.
                        if (response.Error != null)
                        {
                            errorMessage = response.Error.Message;
                            // A body that is not valid JSON ends the method with FAILED and an
                            // empty message, skipping the attempts text.
                            try
                            {
                                errorinfo = JsonConvert.DeserializeObject<ErrorInfo>(response.Error.Message);
                            }
                            catch (Exception)
                            {
                                Log.WriteLog("JSON parsing failed", Severity.WARN);
                                return LoginResponse.FAILED;
                            }
                        }

                        // A suspended account maps to KEYINACTIVE, the only non-FAILED failure
                        // result of this method, carrying the server's message.
                        if (errorinfo != null && errorinfo.ErrorCode == (int)JaldeRio.WebApi.sdk.ErrorCode.ACCOUNT_SUSPENDED)
                        {
                            // ErrorMessage.ToString() runs inside the outer try, so a null message
                            // ends in the catch and returns FAILED.
                            authenticationFailureMessage = errorinfo.ErrorMessage.ToString();
                            return LoginResponse.KEYINACTIVE;
                        }
                        else if (errorinfo != null && ((errorinfo.ErrorCode == 93) || (errorinfo.ErrorCode == 94) || (errorinfo.ErrorCode == 95) || (errorinfo.ErrorCode == 129) || (errorinfo.ErrorCode == 130)))
                        {
                            // These listed codes return the server's own message instead of the
                            // generic credentials text.
                            authenticationFailureMessage = errorinfo.ErrorMessage.ToString();
                            return LoginResponse.FAILED;
                        }
                        else
                        {
                            // Worked example: a count of 1 gives "Invalid credentials. You have 1
                            // more attempt remaining.", 3 gives "... 3 more attempts remaining.",
                            // and 0 or a negative count gives only "Invalid credentials."
                            if (response.RemainingLoginAttemptCount > 0)
                            {
                                if (response.RemainingLoginAttemptCount == 1)
                                {
                                    authenticationFailureMessage = "Invalid credentials. You have " + response.RemainingLoginAttemptCount + " more attempt remaining.";
                                }
                                else
                                {
                                    authenticationFailureMessage = "Invalid credentials. You have " + response.RemainingLoginAttemptCount + " more attempts remaining.";
                                }
                            }
                            else
                            {
                                authenticationFailureMessage = "Invalid credentials.";
                            }

                            return LoginResponse.FAILED;
                        }
                    }
                    else
                    {
                        return LoginResponse.FAILED;
                    }
                }
            }
            catch (Exception ee)
            {
                // Logged as a warning; the out values keep whatever was assigned before the
                // exception.
                Log.WriteLog(ee, Severity.WARN);
                return LoginResponse.FAILED;
            }
        }

        /// <summary>
        /// Signs in through SSO. With isAutoLogin true the login and stored token key go to
        /// AutoLoginSSOUser; with false the SAML response goes to AuthorizeSAMLResponse. On success
        /// it updates the container names and returns the service's token through token. Unlike
        /// LoginUser it does not filter by HTTP status and never returns KEYINACTIVE; every failure
        /// is FAILED, differing only in the message.
        /// </summary>
        public LoginResponse LoginViaSSO(string login, string samlResponseorTokenKey, bool isAutoLogin, out string authenticationFailureMessage, out string token)
        {
            authenticationFailureMessage = string.Empty;
            token = string.Empty;
            // Same value as APP_SOURCE, held in a local.
            var appSource = 128;
            try
            {
                var response = isAutoLogin ? Authenticator.AutoLoginSSOUser(login, samlResponseorTokenKey, false) : Authenticator.AuthorizeSAMLResponse(login, samlResponseorTokenKey, appSource, false);

                if (response.Status == ResponseStatus.SUCCESS)
                {
                    // Each term is replaced only when the response supplies it, so an empty term
                    // keeps the name from the constructor or from an earlier login.
                    ContainerName = !String.IsNullOrEmpty(response.ProjectCustomTerm) ? response.ProjectCustomTerm : ContainerName;
                    ContainerNamePlural = !String.IsNullOrEmpty(response.ProjectCustomTermPlural) ? response.ProjectCustomTermPlural : ContainerNamePlural;

                    EventManager.ContainerNameSet(this, ContainerName, ContainerNamePlural);

                    // Set only on success; every failure path leaves token empty.
                    token = response.TokenKey;

                    return LoginResponse.SUCCESS;
                }
                else
                {
                    string errorMessage = string.Empty;
                    ErrorInfo errorinfo = null;
                    if (response.Error != null)
                    {
                        errorMessage = response.Error.Message;
                        try
                        {
                            errorinfo = JsonConvert.DeserializeObject<ErrorInfo>(response.Error.Message);
                        }
                        catch (Exception)
                        {
                            Log.WriteLog("JSON parsing failed", Severity.WARN);
                            return LoginResponse.FAILED;
                        }

                        if (errorinfo != null)
                        {
                            // Positive codes carry the server message; zero or negative codes get
                            // the generic "Authentication failed".
                            if (errorinfo.ErrorCode > 0)
                            {
                                authenticationFailureMessage = errorinfo.ErrorMessage.ToString();
                            }
                            else
                            {
                                authenticationFailureMessage = "Authentication failed";
                            }

                            return LoginResponse.FAILED;
                        }
                    }

                    // Reached when there is no Error object or the body deserialized to null; the
                    // message stays empty.
                    return LoginResponse.FAILED;
                }
            }
            catch (Exception ee)
            {
                Log.WriteLog(ee, Severity.WARN);
                return LoginResponse.FAILED;
            }
        }

        /// <summary>
        /// Looks up SSO settings for a login. Only error codes 129, 130 and 139 surface a message;
        /// other codes leave it empty. The SSOClientInfo wrapper is returned whether or not the
        /// response carries an Error, so callers must check the message or the wrapped data
        /// themselves.
        /// </summary>
        public ISSOClientInfo GetSSOInfo(string login, out string authenticationFailureMessage)
        {
            authenticationFailureMessage = string.Empty;
            var clientInfo = JaldeRio.WebApi.sdk.Authenticator.ValidateEmailandGetSSOClientDetails(login, APP_SOURCE);
            if (clientInfo.Error != null)
            {
                try
                {
                    var errorInfo = JsonConvert.DeserializeObject<ErrorInfo>(clientInfo.Error.Message);
                    if (errorInfo.ErrorCode == 129 || errorInfo.ErrorCode == 130 || errorInfo.ErrorCode == 139)
                    {
                        authenticationFailureMessage = errorInfo.ErrorMessage;
                    }
                } catch (Exception)
                {
                    // Parsing failures are only logged; the method still returns the client info
                    // with an empty message.
                    Log.WriteLog("JSON parsing failed", Severity.WARN);
                }
            }

            SSOClientInfo info = new SSOClientInfo(clientInfo);

            return info;
        }

        /// <summary>
        /// Checks a PIN for the current sign-in, sending AppId with it. There is no surrounding
        /// try, so exceptions from the SDK call or from reading the response reach the caller.
        /// Failed responses with one of the six listed HTTP statuses are decoded like LoginUser's;
        /// any other failed status returns INVALIDPIN with an empty message.
        /// </summary>
        public LoginResponse ValidatePIN(string PIN, out string authenticationFailureMessage)
        {
            authenticationFailureMessage = string.Empty;
            LoginUserResponse response = JaldeRio.WebApi.sdk.Authenticator.ValidatePIN(PIN, AppId);
            if (response.Status == ResponseStatus.SUCCESS)
            {
                return LoginResponse.SUCCESS;
            }
            else
            {
                if ((response.HttpStatusCode == HttpStatusCode.Forbidden) || (response.HttpStatusCode == HttpStatusCode.BadGateway) || (response.HttpStatusCode == HttpStatusCode.Unauthorized) || (response.HttpStatusCode == HttpStatusCode.NotFound) || (response.HttpStatusCode == HttpStatusCode.PaymentRequired) || (response.HttpStatusCode == HttpStatusCode.NotAcceptable))
                {
                    string errorMessage = string.Empty;
                    ErrorInfo errorinfo = null;

                    if (response.Error != null)
                    {
                        errorMessage = response.Error.Message;
                        try
                        {
                            errorinfo = JsonConvert.DeserializeObject<ErrorInfo>(response.Error.Message);
                        }
                        catch (Exception)
                        {
                            Log.WriteLog("JSON parsing failed", Severity.WARN);
                            return LoginResponse.FAILED;
                        }
                    }

                    // Code 92 maps to KEYINACTIVE with the server message.
                    if (errorinfo != null && errorinfo.ErrorCode == 92)
                    {
                        authenticationFailureMessage = errorinfo.ErrorMessage.ToString();
                        return LoginResponse.KEYINACTIVE;
                    }

                    else if (errorinfo != null && ((errorinfo.ErrorCode == 129) || (errorinfo.ErrorCode == 130)))
                    {
                        authenticationFailureMessage = errorinfo.ErrorMessage.ToString();
                        return LoginResponse.FAILED;
                    }

                    else
                    {
                        // Same pluralisation as LoginUser, using the remaining PIN attempts: 1
                        // gives "attempt", 2 or more "attempts", and 0 or less just "Invalid PIN."
                        if (response.RemainingPINAttemptCount > 0)
                        {
                            if (response.RemainingPINAttemptCount == 1)
                            {
                                authenticationFailureMessage = "Invalid PIN. You have " + response.RemainingPINAttemptCount + " more attempt remaining.";
                            }
                            else
                            {
                                authenticationFailureMessage = "Invalid PIN. You have " + response.RemainingPINAttemptCount + " more attempts remaining.";
                            }
                        }
                        else
                        {
                            authenticationFailureMessage = "Invalid PIN.";
                        }

                        return LoginResponse.FAILED;
                    }
                }
                else
                {
                    return LoginResponse.INVALIDPIN;
                }
            }
        }

        /// <summary>
        /// Link the login user with sync client as well as specified storage provider
        /// </summary>
        /// <returns>
        /// A <see cref="LoginResponse"/> object indicating success or failure.
        /// </returns>
        public LoginResponse LinkUser()
        {
            // The version sent to the service is the FileVersion resource of the assembly holding
            // this class, read from its file on disk.
            var currentAssembly = Assembly.GetExecutingAssembly();
            FileVersionInfo assemblyInformation = FileVersionInfo.GetVersionInfo(currentAssembly.Location);
            string versionString = assemblyInformation.FileVersion;
            // File-chunk configuration must load first because it is what creates changeproxy; the
            // Link call below needs that client.
            if (!this.initializeFileChunkConfigs())
            {
                return LoginResponse.FAILED;
            }

            // Registers this client with its version, the OS version string, the constant 1 and
            // the Windows OS type; the boolean result maps directly to SUCCESS or FAILED.
            if (this.changeproxy.Link(versionString.ToString(), Environment.OSVersion.ToString(), 1, OSType.Windows))
            {
                return LoginResponse.SUCCESS;
            }
            else
            {
                return LoginResponse.FAILED;
            }
        }

        /// <summary>
        /// Initializes the file chunk configs.
        /// </summary>
        /// <returns>
        /// <c>true</c>, if file chunk configs were initialized, otherwise <c>false</c>.
        /// </returns>
        private bool initializeFileChunkConfigs()
        {
            bool status = false;
            // Fetched through proxy on each call, so every LinkUser rebuilds the URLs from the
            // service's current values.
            var fileChunkConfigs = this.proxy.GetFileChunkServiceConfigs();
            if (fileChunkConfigs != null)
            {
                // Each URL is the endpoint with a command path appended by plain concatenation;
                // for endpoint "E/" and command "c" the result is "E/c", so any separator must
                // already be in one of the parts.
                this.uploader.baseURLFilechunk = fileChunkConfigs.FileChunkServiceEndpoint + fileChunkConfigs.FileChunkServiceGetChunkInfoCmd;
                this.uploader.baseURLPresignFileChunk = fileChunkConfigs.FileChunkServiceEndpoint + fileChunkConfigs.PreSignedURLGenerationCmd;
                // changeproxy is assigned only here: replaced on each successful call and left as
                // it was when configs are null. GetChanges, GetLogZipInfo and LogOut with unlink
                // all use it.
                this.changeproxy = new DalnotixSyncApi(this.uploader.baseURLFilechunk, this.uploader.baseURLPresignFileChunk);
                status = true;
            }

            return status;
        }

        /// <summary>
        /// Logout the login user
        /// </summary>
        /// <param name="unlink">The unlink.</param>
        /// <returns>
        /// A <see cref="Boolean"/> object indicating success or failure.
        /// </returns>
        public bool LogOut(bool unlink)
        {
            try
            {
                // Unlink runs before logout; both calls share one try, so an exception from UnLink
                // is traced and LogoutUser is not reached.
                if (unlink)
                {
                    this.changeproxy.UnLink();
                }

                // Logout is skipped when no user is signed in.
                if (Authenticator.CurrentUser != null)
                {
                    Authenticator.LogoutUser();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning(ex.Message);
            }

            // The result is true on every path, including after a caught exception.
            return true;
        }

        /// <summary>
        /// Get the container detail
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <returns>
        /// Container Detail <see cref="IEnumerable{Container}"/> object.
        /// </returns>
        public IContainer GetContainerDetails(int containerId, int containerType)
        {
            // Returns null when the service gives no response or no project info; otherwise the
            // project is wrapped as a CollaborateContainer.
            GetProjectDetailsResponse response = this.proxy.GetProjectDetails(containerId);
            if (response == null || response.ProjectInfo == null)
            {
                return null;
            }

            return new CollaborateContainer(response.ProjectInfo);
        }

        /// <summary>
        /// Get Permissions on Folders
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="folderIds">The Folder Ids</param>
        /// <returns>
        /// A <see cref="IPermissionOnObjectList"/> object.
        /// </returns>
        public IPermissionOnObjectList GetPermissionsOnFolders(int containerId, IEnumerable<int> folderIds)
        {
            // A list object is returned on every path; on a failed response its Permissions
            // property is not assigned here.
            CollaboratePermissionOnObjectList projPermission = new CollaboratePermissionOnObjectList();
            // One request covers all folder ids, queried as folder-type objects.
            GetMultiplePermissionResponse response = this.proxy.GetMultiplePermission(containerId, folderIds, ObjectType.Folder);

            if (response.Status == ResponseStatus.SUCCESS)
            {
                IEnumerable<PermissionOnObject> projectpermissions = response.Permissions;
                List<IPermissionOnObject> collaboratepermissions = new List<IPermissionOnObject>();

                // Each SDK permission is wrapped one-to-one, keeping the server's order.
                foreach (PermissionOnObject p in projectpermissions)
                {
                    collaboratepermissions.Add(new CollaboratePermissionOnObject(p));
                }

                projPermission.Permissions = collaboratepermissions;
            }

            return projPermission;
        }

        /// <summary>
        /// Creates Folder with specified details
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="parentFolderID">The Parent Folder ID</param>
        /// <param name="folderName">The Folder Name</param>
        /// <returns>
        /// A <see cref="int"/> The ID of the newly created Folder
        /// </returns>
        public int CreateFolder(int containerId, int containerType, int parentFolderID, string folderName)
        {
            // Modify permission on the parent folder is checked first, so a denied request throws
            // PermissionDeniedException before any folder is created.
            GetPermissionResponse resp = this.proxy.GetPermission(containerId, parentFolderID, ObjectType.Folder);
            if (!resp.Permission.Modify)
            {
                throw new PermissionDeniedException("Create folder", parentFolderID);
            }

            // The new folder's id is read straight from the response, with no status check.
            var response = this.proxy.CreateFolder(parentFolderID, folderName, containerId, false);
            return response.FolderID;
        }

        /// <summary>
        /// Renames Folder with specified details
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="parentFolderID">The Parent Folder ID</param>
        /// <param name="folderName">The Folder Name</param>
        /// <returns>
        /// A <see cref="boolean"/> Indicate the Status of the Folder Rename
        /// </returns>
        public bool RenameFolder(int containerId, int containerType, int folderID, int parentFolderID, string folderName)
        {
            // The proxy takes container, folder, parent, then name.
            RenameFolderResponse response = this.proxy.RenameFolder(containerId, folderID, parentFolderID, folderName);
            // Only name collisions, detected by the text "Already exists" in the error message,
            // are thrown as the SDK error; every other failure becomes a false return.
            if (response.Error != null && response.Error.Message.Contains("Already exists"))
            {
                throw response.Error;
            }

            return response.Status == ResponseStatus.SUCCESS;
        }

        /// <summary>
        /// Removes the Folder with specified details
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="parentFolderID">The Parent Folder ID</param>
        /// <param name="folderName">The Folder Name</param>
        /// <returns>
        /// A <see cref="boolean"/> Indicate the Status of the Folder Remove
        /// </returns>
        public bool RemoveFolder(int containerId, int containerType, int folderID, bool recursive)
        {
            // recursive is forwarded unchanged; the result is true only for a SUCCESS status.
            RemoveFolderResponse response = this.proxy.RemoveFolder(folderID, containerId, recursive);
            return response.Status == ResponseStatus.SUCCESS;
        }

        /// <summary>
        /// Moves Folder with specified details
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="folderID">The Folder ID</param>
        /// <returns>
        /// <c>FolderMove</c> Indicate the Status of the Folder Move
        /// </returns>
        public bool MoveFolder(int containerId, int containerType, int parentFolderID, int folderID)
        {
            // The proxy takes container, new parent, then folder.
            MoveFolderResponse response = this.proxy.MoveFolder(containerId, parentFolderID, folderID);
            return response.Status == ResponseStatus.SUCCESS;
        }

        /// <summary>
        /// Renames Document with specified details
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="folderID">The container ID</param>
        /// <param name="documentID">The Document Name</param>
        /// <param name="documentName">The Document Name</param>
        /// <returns>
        /// <c>DocumentRename</c> Indicate the Status of the document Rename
        /// </returns>
        public bool RenameDocument(int containerId, int containerType, int folderID, int documentID, string documentName)
        {
            // The proxy order differs from this method's: folder and document come before the
            // container id.
            RenameDocumentResponse response = this.proxy.RenameDocument(folderID, documentID, containerId, documentName);
            return response.Status == ResponseStatus.SUCCESS;
        }

        /// <summary>
        /// Moves Document with specified details
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="folderID">The container ID</param>
        /// <param name="documentID">The Document ID</param>
        /// <returns>
        /// <c>DocumentMove</c> Indicate the Status of the Document Move
        /// </returns>
        public bool MoveDocument(int containerId, int containerType, int folderID, int documentID)
        {
            // Proxy order is folder, document, then container.
            MoveDocumentResponse response = this.proxy.MoveDocument(folderID, documentID, containerId);
            return response.Status == ResponseStatus.SUCCESS;
        }

        /// <summary>
        /// Removes Document with specified details
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="folderID">The container ID</param>
        /// <param name="documentID">The Document ID</param>
        /// <param name="fileSize">The Document File Size</param>
        /// <returns>
        /// <c>DocumentRemove</c> Indicate the Status of the Document Remove
        /// </returns>
        public bool RemoveDocument(int containerId, int containerType, int folderID, int documentID, string fileSize)
        {
            string infoMessage;
            // The result reflects only the response status.
            var response = this.proxy.RemoveDocument(folderID, documentID, fileSize, containerId, out infoMessage);
            return response.Status == ResponseStatus.SUCCESS;
        }

        /// <summary>
        ///  Get the Download URL for the Specified Document and Rendition
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="containerDocumentID">The Container document ID</param>
        /// <param name="downloadWithMarkup">if sets to <c>true</c> [download latest revision with markup].</param>
        /// <param name="forceHanlderURL">if sets to <c>true</c> [force Handler URL].</param>
        /// <returns>
        /// The DownloadUrl
        /// </returns>
        public string GetDownloadURL(int containerId, int containerType, int containerDocumentID, bool downloadWithMarkup, bool forceHanlderURL = false)
        {
            // forceHanlderURL and downloadWithMarkup are passed in the reverse of their parameter
            // order, after APP_SOURCE.
            var response = this.proxy.GetDownloadURL(containerId, containerDocumentID, APP_SOURCE, forceHanlderURL, downloadWithMarkup);
            // An empty or null URL counts as failure, and the SDK error is thrown instead of a
            // value being returned.
            if (string.IsNullOrEmpty(response.DownloadURL))
            {
                throw response.Error;
            }

            return response.DownloadURL;
        }

        /// <summary>
        /// Get the Document detail
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="containerDocumentID">The container Documnent ID</param>
        /// <returns>
        /// Document Detail <see cref="IEnumerable{Document}"/> object.
        /// </returns>
        public IContainerDocument GetDocumentDetails(int containerId, int containerType, int containerDocumentID)
        {
            var response = this.proxy.GetDocumentDetails(containerId, containerDocumentID, APP_SOURCE);
            // Returns null when the service sends no document, whatever the status.
            if (response.Document != null)
            {
                return new CollaborateContainerDocument(response.Document);
            }

            return null;
        }

        /// <summary>
        /// Get user containers.
        /// </summary>
        /// <param name="pageNo"><see cref="int"/> object indicating pageNo.</param>
        /// <param name="pageSize"><see cref="int"/> object indicating pageSize.</param>
        /// <param name="containerNameContains">The search string in project name.</param>
        /// <param name="orderBy">The Folder Order by</param>
        /// <returns>A <see cref="IContainerList"/> indicating the List of Containers.</returns>
        public IContainerList GetContainerList(int? pageNo, int? pageSize, string containerNameContains = null, int orderBy = 0)
        {
            // The two false flags and the true flag are fixed; only paging, the name filter and
            // orderBy vary per call.
            var response = this.proxy.GetProjectList(pageNo, pageSize, false, false, containerNameContains, true, orderBy);
            CollaborateContainerList projectlist = new CollaborateContainerList();
            // On a failed status the list object is still returned, with NextPage and Containers
            // left unassigned.
            if (response.Status == ResponseStatus.SUCCESS)
            {
                // NextPage comes from the response's page range, telling the caller which page to
                // ask for next.
                projectlist.NextPage = response.PageRange.Next;
                List<IContainer> projectcollection = new List<IContainer>();
                foreach (var project in response.Projects)
                {
                    projectcollection.Add(new CollaborateContainer(project));
                }

                projectlist.Containers = projectcollection;
            }

            return projectlist;
        }

        /// <summary>
        /// Gets the container count.
        /// </summary>
        /// <returns>The number of Containers, or -1 if it could not be determined.</returns>
        public int GetContainerCount()
        {
            // Only page 1 with a page size of 2 is requested; the total comes from the range text,
            // not from how many projects came back.
            var response = this.proxy.GetProjectList(1, 2, false, false, null, false, 0);
            // -1 means the count is unknown: the request failed or returned no projects.
            int count = -1;
            if (response.Status == ResponseStatus.SUCCESS)
            {
                if (response.Projects != null && response.Projects.Length > 0)
                {
                    // The total is the text after the first '/'; for a range such as "1-2/37",
                    // Split gives ["1-2", "37"] and the count is 37. int.Parse throws if that part
                    // is not a whole number.
                    count = int.Parse(response.PageRange.ContentRange.Split('/')[1]);
                }
                else
                {
                    Log.WriteLog("No active projects found", Severity.INFO);
                }
            }

            return count;
        }

        /// <summary>
        /// Gets the ContainerFolderList.
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="folderid">Folder ID</param>
        /// <param name="pageNo">The Page Number</param>
        /// <param name="pageSize">The Page Size</param>
        /// <param name="folderNameContains">The Folder name should contain</param>
        /// <returns>
        /// <see cref="ContainerFolderList"/> has Folderlist.
        /// </returns>
        public IContainerFolderList GetContainerFolderList(int containerId, int containerType, int folderid, int? pageNo, int? pageSize, string folderNameContains = null)
        {
            // Lists folders under folderid, paged and filtered by name; on failure an empty list
            // object with no Folders or NextPage assigned is returned.
            var response = this.proxy.GetFolderList(containerId, folderid, pageNo, pageSize, folderNameContains);

            CollaborateContainerFolderList folderlist = new CollaborateContainerFolderList();
            if (response.Status == ResponseStatus.SUCCESS)
            {
                folderlist.NextPage = response.PageRange.Next;
                List<IContainerFolder> folderCollection = new List<IContainerFolder>();
                foreach (var folder in response.folders)
                {
                    folderCollection.Add(new CollaborateContainerFolder(folder));
                }

                folderlist.Folders = folderCollection;
            }

            return folderlist;
        }

        /// <summary>
        /// Gets the ContainerItems.
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="folderID">The Folder ID</param>
        /// <param name="pageNo">The Page Number</param>
        /// <param name="pageSize">The Page Size</param>
        /// <param name="recursive">if set to <c>1</c> all folder and Document is fetched</param>
        /// <param name="nameContains">The Name should contain</param>
        /// <returns>
        /// <see cref="Container"/> has The list of Folders and Documets.
        /// </returns>
        public IContainerItems GetContainerItems(int containerId, int containerType, int? folderID, int? pageNo, int? pageSize, int? recursive = 0, string nameContains = null)
        {
            // recursive and nameContains are forwarded as given, along with APP_SOURCE.
            var response = this.proxy.GetProjectItems(containerId, folderID, pageNo, pageSize, recursive, nameContains, APP_SOURCE);

            //There are some exceptional/genuine scenarios where the folder listing request will fail.
            //Hence the heuristic approach, for now, is to make a single retry. This would succeed in most cases.
            if (response.Status != ResponseStatus.SUCCESS)
            {
                Log.WriteLog("GetProjectItems failed - retrying", Severity.ERROR);

                // The retry sends 16 as the last argument where the first request sent APP_SOURCE.
                response = this.proxy.GetProjectItems(containerId, folderID, pageNo, pageSize, recursive, nameContains, 16);
            }

            CollaborateContainerItems projectitems = new CollaborateContainerItems();
            if (response.Status == ResponseStatus.SUCCESS)
            {
                // Null folder or document arrays become empty lists, so callers on the success
                // path can iterate both without null checks.
                projectitems.NextPage = response.PageRange.Next;
                if (response.Folders != null)
                {
                    List<CollaborateContainerFolder> folderCollection = new List<CollaborateContainerFolder>();
                    foreach (Folder folder in response.Folders)
                    {
                        folderCollection.Add(new CollaborateContainerFolder(folder));
                    }

                    projectitems.Folders = folderCollection;
                }
                else
                {
                    projectitems.Folders = new List<CollaborateContainerFolder>();
                }

                if (response.Documents != null)
                {
                    List<CollaborateContainerDocument> documentCollection = new List<CollaborateContainerDocument>();
                    foreach (Document doc in response.Documents)
                    {
                        documentCollection.Add(new CollaborateContainerDocument(doc));
                    }

                    projectitems.Documents = documentCollection;
                }
                else
                {
                    projectitems.Documents = new List<CollaborateContainerDocument>();
                }
            }
            else
            {
                // Failures throw rather than return. The error body is parsed without a try here,
                // so malformed JSON propagates as the JSON library's exception.
                if (response.Status != ResponseStatus.SUCCESS && response.Error != null)
                {
                    ErrorInfo errorinfo = JsonConvert.DeserializeObject<ErrorInfo>(response.Error.Message);
                    if (errorinfo != null)
                    {
                        // INVALID_PINOBJECTID maps to PermissionDeniedException carrying the
                        // container id; every other parsed code becomes a plain Exception with the
                        // server message.
                        if (errorinfo.ErrorCode == (int)JaldeRio.WebApi.sdk.ErrorCode.INVALID_PINOBJECTID)
                        {
                            throw new PermissionDeniedException(errorinfo.ErrorMessage, containerId);
                        }
                        else
                        {
                            throw new Exception(errorinfo.ErrorMessage);
                        }
                    }
                    else
                    {
                        // A body of the JSON literal null parses to no object; the raw message is
                        // then appended to a fixed prefix.
                        throw new Exception("ProjectItem Exception" + response.Error.Message);
                    }
                }

                // Reached only when the failed response carries no Error object.
                throw new Exception("Unknown Exception");
            }

            return projectitems;
        }

        /// <summary>
        /// Upload the given list of file to Dalnotix Collaborate Server
        /// </summary>
        /// <param name="containerId">The Container Id</param>
        /// <param name="containerType">The Container Type</param>
        /// <param name="folderid">The Folder ID</param>
        /// <param name="files">The file names to be uploaded</param>
        /// <param name="accountId">The account Id to upload file</param>
        /// <param name="userId">The user Id</param>
        /// <param name="documentId">The document Id</param>
        /// <param name="s3Bucket">The s3 Bucket</param>
        /// <param name="token">The Token</param>
        /// <param name="uploadLimit">The user's upload limit in KB per second (-1 or 0: no limit)</param>
        /// <returns>The collaborate Token Information</returns>
        public IEnumerable<IFileUploadTokenInfo> UploadFiles(int containerId, int containerType, int folderid, IEnumerable<string> files, int accountId, int userId, int documentId, string s3Bucket, string token, long uploadLimit = -1)
        {
            // Only the first path in files is uploaded, and files.First() throws
            // InvalidOperationException on an empty sequence; container and account ids are passed
            // to the uploader as strings.
            UploadFileInformation uploadResult = this.uploader.uploadFile(containerId.ToString(), userId, folderid, files.First(), accountId.ToString(), documentId, s3Bucket, token, uploadLimit);
            List<IFileUploadTokenInfo> filetokenlist = new List<IFileUploadTokenInfo>();
            // A null result returns null, not an empty list; otherwise the list holds one entry
            // pairing the file path with its upload token.
            if (uploadResult != null)
            {
                filetokenlist.Add(new FileUploadTokenInfo(uploadResult.FilePath, uploadResult.FileToken));
            }
            else
            {
                return null;
            }

            return filetokenlist;
        }

        /// <summary>
        /// Precondition check for upload.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <returns>True if precondition succeeds, false otherwise</returns>
        public bool PreconditionCheckForUpload(int containerId, long fileSize)
        {
             // The uploader alone decides the outcome; nothing is checked here.
             return this.uploader.PreconditionCheckForUpload(containerId, fileSize);
        }

        /// <summary>
        /// Gets the FileId and RevisionId
        /// </summary>
        /// <param name="fileCount">File count</param>
        /// <returns>The IEnumerable of file Ids</returns>
        public IEnumerable<string> GetFileAndRevisionIds(int fileCount)
        {
            // fileCount is passed straight to the uploader, which supplies the ids.
            return this.uploader.GetMultipleFileAndRevisionsId(fileCount);
        }

        /// <inheritdoc/>
        public IUser User
        {
            get
            {
                // A new wrapper is built from Authenticator's current user on every read; a UserId
                // of zero or less is treated as not signed in and yields null.
                CollaborateUser user = new CollaborateUser(Authenticator.CurrentUser);
                return user.UserId > 0 ? user : null;
            }
        }

        /// <inheritdoc/>
        public IChangeSet GetChanges(IEnumerable<int> containerIds, IEnumerable<int> folderIds, string lastSyncContext, int activeDb)
        {
            // Relies on changeproxy, which exists only after LinkUser has loaded the chunk
            // configs.
            var response = this.changeproxy.GetChangeSet(containerIds, folderIds, lastSyncContext, APP_SOURCE, activeDb);
            CollaborateChangeSet changeset = new CollaborateChangeSet();
            // IsLinked is copied whatever the status, so it is available even on a non-success
            // response that is not FAILED.
            changeset.IsLinked = response.IsLinked;
            if (response.Status == ResponseStatus.SUCCESS)
            {
                // LastSyncContext is taken from the response only on success.
                changeset.LastSyncContext = response.ChangeContext;
                if (response.ChangeSet != null)
                {
                    List<CollaborateChangeItem> changecollection = new List<CollaborateChangeItem>();
                    foreach (ChangeItem change in response.ChangeSet)
                    {
                        changecollection.Add(new CollaborateChangeItem(change));
                    }

                    changeset.ChangeSet = changecollection;
                }
                else
                {
                    changeset.ChangeSet = new List<CollaborateChangeItem>();
                }
            }

            // FAILED returns null; SUCCESS returns the filled set; any other status returns a set
            // with only IsLinked assigned.
            if (response.Status == ResponseStatus.FAILED)
            {
                return null;
            }

            return changeset;
        }

        /// <inheritdoc/>
        public void DownloadFile(string url, string path, long downloadLimit = -1)
        {
            // Runs through proxy, not uploader; url, target path and limit are forwarded
            // unchanged.
            this.proxy.DownloadFile(url, path, downloadLimit);
        }

        /// <inheritdoc/>
        public string ContainerName { get; private set; }

        /// <inheritdoc/>
        public string ContainerNamePlural { get; private set; }

        /// <inheritdoc/>
        public int AppId { get; private set; }

        /// <inheritdoc/>
        public void InvokeWebContainer(int containerid, int folderid = 0)
        {
            // folderid defaults to 0 and is forwarded with the container id.
            this.proxy.InvokeWebContainer(containerid, folderid);
        }

        /// <inheritdoc/>
        public FileUploadSuccessDelegate UploadSuccess { private get; set; }

        /// <inheritdoc/>
        public FileUploadFailedDelegate UploadFailed { private get; set; }

        /// <inheritdoc/>
        public LoginError LoginFailed { private get; set; }

        /// <inheritdoc/>
        public ContainerProgressDelegate ContainerProgress { private get; set; }

        /// <inheritdoc/>
        public OutOfIPRange RestrictedIP { private get; set; }

        /// <inheritdoc/>
        public string IconResourcePath
        {
            get
            {
                // Resource path in the "assembly;component/path" form, naming this assembly and a
                // file under Resources.
                return "Dalnotix.StorageProviders.Collaborate;component/Resources/pwc-favicon.ico";
            }
        }

        /// <inheritdoc/>
        public string NotificationIconResourcePath
        {
            get
            {
                return "Dalnotix.StorageProviders.Collaborate;component/Resources/NotificationIcon.ico";
            }
        }

        /// <inheritdoc/>
        public string BrandingResourcePath
        {
            get { return "Dalnotix.StorageProviders.Collaborate;component/Resources/branding.png"; }
        }

        /// <inheritdoc/>
        public bool AllowRootLevelItems { get; private set; }

        /// <inheritdoc/>
        public IList<string> CancelUploadFiles(int containerid)
        {
            // Cancels through proxy by container and returns the list it reports; token-based
            // cancellation goes through uploader instead.
            return this.proxy.CancelFileUpload(containerid);
        }

        /// <inheritdoc/>
        public string CancelUploadByToken(string filetoken)
        {
            // Cancels one upload in uploader by its token and returns the string the uploader
            // gives back.
            return this.uploader.CancelUploadByToken(filetoken);
        }

        /// <inheritdoc/>
        public IList<IContainerFolderTree> CreateFolderTree(IEnumerable<IContainerFolderTree> folders)
        {
            // Each input tree becomes one FolderTree keyed by its container id, with its root
            // folders converted by PrepareRemoteFolderTree; all trees go to the service in a
            // single request.
            List<FolderTree> folderTree = new List<FolderTree>();
            foreach (IContainerFolderTree folder in folders)
            {
                folderTree.Add(new FolderTree()
                              {
                                  PINProjectID = folder.ContainerId,
                                  RootFolders = this.PrepareRemoteFolderTree(folder.RootFolders)
                              });
            }

            CreateFolderTreeResponse fileTreeResponse = this.proxy.CreateFolderTree(folderTree);

            // Only FAILED throws the SDK error; any other status goes on to read FolderTree.
            if (fileTreeResponse.Status == ResponseStatus.FAILED)
            {
                throw fileTreeResponse.Error;
            }

            List<IContainerFolderTree> returnTreeCollection = new List<IContainerFolderTree>();
            // A missing FolderTree yields an empty list, not null; each returned tree is wrapped
            // as a CollaborationContainerFolderTree.
            if (fileTreeResponse.FolderTree != null)
            {
                foreach (FolderTree returnTree in fileTreeResponse.FolderTree)
                {
                    returnTreeCollection.Add(new CollaborationContainerFolderTree(returnTree));
                }
            }

            return returnTreeCollection;
        }

        /// <inheritdoc/>
        public IFileUploadStatusInfo GetUploadStatusInfo(string filetoken)
        {
            // Returns null when the proxy has no status for the token.
            FileStatusInfo response = this.proxy.GetFileStatus(filetoken);
            if (response != null)
            {
                return new CollaborationFileStatusInfo(response);
            }

            return null;
        }

        /// <summary>
        /// Convert the remote Folder tree to container
        /// </summary>
        /// <param name="folders">folder container.</param>
        /// <returns>
        /// The Folder collection.
        /// </returns>
        private IEnumerable<Folder> PrepareRemoteFolderTree(IEnumerable<IContainerFolder> folders)
        {
            // Root entries carry both name and ParentFolderID; children added below carry only
            // names, and their place is given by nesting.
            IList<Folder> folderCollection = new List<Folder>();
            Folder e;
            foreach (IContainerFolder folder in folders)
            {
                // Each root entry gets its own Folder object; only the variable is reused across
                // iterations.
                e = new Folder();
                e.FolderName = folder.FolderName;
                e.ParentFolderID = folder.ParentFolderID;
                // Starts empty so CreateRemoteChildFolders can append to it. This loop reads
                // folder.ChildFolders without a null check, so root entries must supply a
                // sequence.
                e.ChildFolders = new List<Folder>();
                foreach (IContainerFolder folder2 in folder.ChildFolders)
                {
                    this.CreateRemoteChildFolders(folder2, e);
                }

                folderCollection.Add(e);
            }

            return folderCollection;
        }

        /// <summary>
        /// Upload a single folder into remote
        /// </summary>
        /// <param name="currentfolder">current folder.</param>
        /// <param name="rootfolder">root folder.</param>
        private void CreateRemoteChildFolders(IContainerFolder currentfolder, Folder rootfolder)
        {
            // Recursion depth equals the nesting depth of the local tree.
            Folder currentResponseFolder = new Folder();
            currentResponseFolder.FolderName = currentfolder.FolderName;
            // Appending uses Enumerable.Concat, which builds a lazy sequence instead of adding to
            // a list: for children A and B the parent's ChildFolders becomes Concat(Concat(empty,
            // [A]), [B]), enumerating A then B. The parent's ChildFolders must be non-null before
            // this call.
            rootfolder.ChildFolders = rootfolder.ChildFolders.Concat(new Folder[] { currentResponseFolder });
            // A null or empty child sequence ends the recursion; leaf folders get no ChildFolders
            // assignment here and keep the Folder type's default.
            if (currentfolder.ChildFolders != null && currentfolder.ChildFolders.Any())
            {
                // Set before recursing because the recursive call appends to it.
                currentResponseFolder.ChildFolders = new List<Folder>();
                foreach (IContainerFolder subFolder in currentfolder.ChildFolders)
                {
                    this.CreateRemoteChildFolders(subFolder, currentResponseFolder);
                }
            }
        }

        /// <summary>
        /// Gets the errorinfo.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>Return the Error info.</returns>
        private ErrorInfo GetErrorInfo(IContainerFolder folder)
        {
            // Copies code and message from the folder's ErrorInfo into a new instance;
            // folder.ErrorInfo must be non-null.
            return new ErrorInfo()
            {
                ErrorCode = folder.ErrorInfo.ErrorCode,
                ErrorMessage = folder.ErrorInfo.ErrorMessage
            };
        }

        /// <summary>
        /// Removes the uploaded file from remote using the file token.
        /// </summary>
        /// <param name="filetoken">The File token</param>
        public void RemoveUploadedFileByToken(string filetoken)
        {
            // Forwarded to proxy, the same object that reports upload status by token.
            this.proxy.RemoveUploadedFileByToken(filetoken);
        }

        /// <inheritdoc/>
        public int GetAccountIdForUser(int userId)
        {
            int accountId = 0;
            accountId = this.proxy.GetAccountIdForUser();
            return accountId;
        }

        /// <inheritdoc/>
        public int GetProjectAccountId(int containerId, ref bool isProjectUnAccessibleToTheUser)
        {
            int accountId = 0;
            // Same project-details call as GetContainerDetails; the owner's account id is returned
            // on success and 0 otherwise.
            var response = this.proxy.GetProjectDetails(containerId);
            string errorMessage = string.Empty;
            ErrorInfo errorinfo = null;

            // The error body is parsed before the status is examined; unparsable JSON clears the
            // flag and returns 0 at once.
            if (response.Error != null)
            {
                errorMessage = response.Error.Message;
                try
                {
                    errorinfo = JsonConvert.DeserializeObject<ErrorInfo>(response.Error.Message);
                }
                catch (Exception)
                {
                    Log.WriteLog("JSON parsing failed", Severity.WARN);
                    isProjectUnAccessibleToTheUser = false;
                    return accountId;
                }
            }

            if (response.Status == ResponseStatus.SUCCESS)
            {
                // The id is that of the project's owner, read through ProjectInfo.ProjectOwner.
                accountId = response.ProjectInfo.ProjectOwner.PWAccountID;
            }
            else if (response.Status == ResponseStatus.FAILED)
            {
                // The flag is set only on FAILED with a parsed error: true for INVALID_PIN or
                // MAXIMUM_STORAGE_EXCEEDED, false for any other code. On success, or when no error
                // parsed, the caller's value is left as it was, since the parameter is ref.
                if (errorinfo != null)
                {
                    isProjectUnAccessibleToTheUser = errorinfo.ErrorCode == (int)JaldeRio.WebApi.sdk.ErrorCode.INVALID_PIN;
                    if (!isProjectUnAccessibleToTheUser)
                    {
                        isProjectUnAccessibleToTheUser = errorinfo.ErrorCode == (int)JaldeRio.WebApi.sdk.ErrorCode.MAXIMUM_STORAGE_EXCEEDED;
                    }
                }
            }

            return accountId;
        }

        /// <inheritdoc/>
        public List<KeyValuePair<string, string>> GetS3InfoForAccount(int pwAccountId)
        {
            var response = this.proxy.GetS3InfoForAccount(pwAccountId);
            // Keys come from the S3BucketName and S3RootPath properties of a new S3Info, values
            // from the response; the root-path key goes through ToString.
            S3Info s3Info = new S3Info();
            List<KeyValuePair<string, string>> accountInfo = new List<KeyValuePair<string, string>>();
            // A null response yields an empty list, so callers should look entries up by key
            // rather than assume two are present.
            if (response != null)
            {
                accountInfo.Add(new KeyValuePair<string, string>(s3Info.S3BucketName, response.BucketName));
                accountInfo.Add(new KeyValuePair<string, string>(s3Info.S3RootPath.ToString(), response.RootPath));
            }

            return accountInfo;
        }

        /// <inheritdoc/>
        public IContainerFolder GetFolderDetails(int projectID, int? folderID)
        {
            // folderID may be null and is passed as is; null is returned when the response has no
            // folder.
            GetFolderDetailsResponse response = this.proxy.GetFolderDetails(projectID, folderID);

            if (response.Folder != null)
            {
                return new CollaborateContainerFolder(response.Folder);
            }

            return null;
        }

        /// <inheritdoc/>
        public ILogZipInfo GetLogZipInfo()
        {
            // Uses changeproxy, so it needs an earlier successful LinkUser; returns null when the
            // service sends nothing.
            var response = this.changeproxy.GetLogZipInfo();

            if (response != null)
            {
                return new CollaborateLogZipInfo(response);
            }

            return null;
        }

        /// <inheritdoc/>
        public void SendAsyncLogFile(string containerId, int userId, string fullFilePath, string accountId, string s3Bucket)
        {
            // Hands the log file path and account details to uploader, with container and account
            // ids already given as strings.
            this.uploader.SendAsyncLogFileWebAPI(containerId, userId, fullFilePath, accountId, s3Bucket);
        }

        #endregion
    }
}
