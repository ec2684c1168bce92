/*
 * Adapts a remote project and document service to the synchronization framework's IStorageProvider
 * contract. The constructor reads app settings, configures the Authenticator, creates two SDK
 * clients (proxy for project, folder, document and account calls, uploader for file uploads) and
 * routes their completion and error events to the UploadSuccess, UploadFailed and LoginFailed
 * delegates that the host assigns. A third client, changeproxy, is created only by
 * initializeFileChunkConfigs, which LinkUser calls, so every method that goes through changeproxy
 * (change sets, folder trees, item listings, downloads, unlinking) depends on a successful
 * LinkUser first. Listing methods wrap SDK entities in local AldeLia* types and report failure
 * through values such as null, -1 or NextPage = -2 rather than exceptions. The login methods take
 * error codes out of colon-separated server messages to choose the LoginResponse they return.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Reflection;
using System.IO;
using Dalnotix.StorageProviders.AldeLia.Entities;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Storage;
using JaldeRio.WebApi.sdk;
using Newtonsoft.Json;
using ChunkClient.dao;
using JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.AldeLia
{
    /// <summary>
    /// MEF discovers this class through the Export attribute and creates it with the public
    /// parameterless constructor below, so that constructor must not require arguments.
    /// </summary>
    [Export(typeof(IStorageProvider))]
    public  class AldeLiaStorageProvider : IStorageProvider
    {
        /// <summary>
        /// Created in the constructor, so it is non-null for the life of the instance; used for
        /// project details, folder and document edits, removals, file status and account lookups.
        /// </summary>
        private JaldeRioWebApi proxy = null;
        /// <summary>
        /// Stays null until initializeFileChunkConfigs succeeds, and LinkUser is the only caller of
        /// that method. Any member that dereferences changeproxy before a successful LinkUser
        /// throws NullReferenceException; LogOut is the only such member that catches it.
        /// </summary>
        private DalnotixSyncApi changeproxy = null;
        private int mellatiaEnvironment;
        /// <summary>
        /// Read once at construction from the BigDataChangesetGetUrl app setting and passed into
        /// every change-set call (GetChanges and both last-sync-context methods). It is null when
        /// the key is absent, because ConfigurationManager.AppSettings returns null for unknown
        /// keys.
        /// </summary>
        private string getChangesetURL;
        /// <summary>
        /// Upload client. Its two chunk-service URLs start unset and are filled by
        /// initializeFileChunkConfigs, so uploads depend on LinkUser having run as well.
        /// </summary>
        private JaldeRioWebUploadAPI uploader;
	
        public AldeLiaStorageProvider()
        {
            setMetadataEndpoint();
            AllowRootLevelItems = false;
            // Each absent setting falls back to a default: CollaborateServer to "2" and both flags
            // to false. Convert.ToBoolean throws FormatException for a present value that is not
            // "true" or "false" (case-insensitive), which would stop construction.
            Authenticator.Initialize(ConfigurationManager.AppSettings["CollaborateServer"] ?? "2", Convert.ToBoolean( ConfigurationManager.AppSettings["UseOpenSourceURL"] ?? "false"), Convert.ToBoolean(ConfigurationManager.AppSettings["SendWebLogs"] ?? "false"));
            // Authenticator is used through its type name, so these flags and the ones set below
            // apply to every user of it in the process, not just to this provider instance.
            Authenticator.IsExpirable = false;

            ContainerName = "Project";
            ContainerNamePlural = "Projects";
            // AppId is later passed to Authenticator.ValidatePIN; AppSource is copied into both
            // SDK clients and sent with the SSO client lookup in GetSSOInfo.
            AppId = 3;
            AppSource = 128;
            Authenticator.isStandalone = true;
            proxy = new JaldeRioWebApi();
            // AppSource was assigned above, so both clients receive 128 here; moving these
            // assignments above that step would leave them with the property's default of 0.
            proxy.AppSource = AppSource;
            uploader = new JaldeRioWebUploadAPI();
            uploader.AppSource = AppSource;
            // Reacts to proxy-configuration events raised through EventManager. Arguments that are
            // not ProxyEventArgs are ignored. A non-empty ProxyType is joined directly onto
            // ProxyServer with no separator and passed as the address; an empty or null ProxyType
            // turns the proxy off with all-false and null arguments.
            EventManager.ProxyAdded += (o, e) => 
            {
                var proxyArgs = e as ProxyEventArgs;
                if (proxyArgs != null)
                {
                    if (!string.IsNullOrEmpty(proxyArgs.ProxyType))
                        Authenticator.SetProxy(proxyArgs.UseDefault, true, proxyArgs.ProxyType + proxyArgs.ProxyServer, proxyArgs.ProxyPort, proxyArgs.ProxyBypassLocal, proxyArgs.ProxyUsername, proxyArgs.ProxyPassword, proxyArgs.ProxyDomain);
                    else 
                        Authenticator.SetProxy(false, false, null, null, false, null, null, null);
                } 
            };
            proxy.Finished += (o, e) =>
            { };

            // Completions from both clients go to the same UploadSuccess delegate. When the host
            // has not set it, completions are dropped without notice. DocumentId and
            // DocumentRevisionId are narrowed to int for the delegate signature.
            proxy.FileCompleted += (o, e) => { var r = e as FileCompletedEventArgs; if (r != null && this.UploadSuccess != null) this.UploadSuccess(r.ProjectId, r.FolderId, (int)r.DocumentId, r.DocumentVersion, r.FilePath, (int)r.DocumentRevisionId); };
            uploader.FileCompleted += (o, e) => { var r = e as FileCompletedEventArgs; if (r != null && this.UploadSuccess != null) this.UploadSuccess(r.ProjectId, r.FolderId, (int)r.DocumentId, r.DocumentVersion, r.FilePath, (int)r.DocumentRevisionId); };
            // Sorts upload errors into two groups before calling UploadFailed; nothing is reported
            // when the arguments are of another type or UploadFailed is unset.
            uploader.FileError += (o, e) =>  { var r = e as FileErrorEventArgs;
            string errorMessage = string.Empty;
            if (r != null && this.UploadFailed != null)
            {
                // A server error containing any of the seven listed codes is passed through
                // unchanged with the third UploadFailed argument false. Example: "DUPLICATE_FILE
                // ..." matches, so that full text becomes the message. A null Error or any other
                // text counts as not matched.
                var isPWCRelatedError = r.Error != null && (r.Error.Contains("FILE_SIZE_0") || r.Error.Contains("FOLDER_NOT_FOUND") || r.Error.Contains("FILE_PATH_MISSING") || r.Error.Contains("NO_UPLOAD_PERMISSION")
                    || r.Error.Contains("FILE_EXTENSION_MISSING") || r.Error.Contains("DUPLICATE_FILE")
                    || r.Error.Contains("STORAGE_SPACE_EXHAUSTED"));
                // For unmatched errors the local disk decides the message: if the file at
                // r.FilePath still exists the failure is reported as NETWORK_ISSUE, otherwise as
                // FILE_DOES_NOT_EXIST, and in both cases the third argument is true.
                errorMessage =  isPWCRelatedError ? r.Error : (System.IO.File.Exists(r.FilePath) ? "NETWORK_ISSUE" : "FILE_DOES_NOT_EXIST");
                this.UploadFailed(r.FolderId, r.FilePath, !isPWCRelatedError, errorMessage);
            }
            };

            // Authentication failures raised by the Authenticator reach the host only through
            // LoginFailed; when it is unset they are ignored.
            Authenticator.AuthenticationAction += () => { if (this.LoginFailed != null) this.LoginFailed(); };
        }

       

        /// <summary>
        /// The five properties from here to AppSource have private setters and are fixed by the
        /// constructor; AllowRootLevelItems is false, so root-level items are not allowed for this
        /// provider.
        /// </summary>
        public bool AllowRootLevelItems { get; private set; }

        public string ContainerName { get; private set; }

        public string ContainerNamePlural { get; private set; }

        public int AppId { get; private set; }

        public int AppSource { get; private set; }

        public string BrandingResourcePath
        {
            // A WPF component resource reference in "assembly;component/path" form, resolved by
            // the host against resources compiled into this assembly.
            get { return @"Dalnotix.StorageProviders.AldeLia;component/Resources/branding.png"; }
        }

        /// <summary>
        /// Called only from the constructor, before any change-set call can use getChangesetURL.
        /// </summary>
        private void setMetadataEndpoint()
        {
            getChangesetURL = ConfigurationManager.AppSettings["BigDataChangesetGetUrl"]; 
        }

        /// <summary>
        /// CancelUploadByToken
        /// </summary>
        /// <param name="filetoken"></param>
        /// <returns></returns>
        public  string CancelUploadByToken(string filetoken)
        {
           // Pass-through to proxy; the returned string is whatever the SDK reports for the
           // cancelled token.
           return proxy.CancelUploadByToken(filetoken);     
        }

        /// <summary>
        /// CancelUploadFiles
        /// </summary>
        /// <param name="containerid"></param>
        /// <returns></returns>
        public IList<string> CancelUploadFiles(int containerid)
        {
            // Pass-through that cancels the pending uploads for one container through proxy and
            // returns the SDK's list of strings unchanged.
            return proxy.CancelFileUpload(containerid);
        }

        /// <summary>
        /// Loads the chunk-service settings and builds the upload URLs and changeproxy from them.
        /// Returns false and changes nothing when the settings come back null; calling it again
        /// after success replaces changeproxy with a new client.
        /// </summary>
        private bool initializeFileChunkConfigs()
        {
            bool status = false;

            // The argument 0 is passed as-is to the SDK call; the settings returned are shared by
            // the uploader and changeproxy.
            SharedAppSettings _fileChunkConfigs = proxy.GetFileChunkServiceConfigs(0);

            if (_fileChunkConfigs != null)
            {
                
                // Endpoint and command are joined with plain concatenation: endpoint "E" and
                // command "C" give "EC", so any slash has to be part of the configured values.
                uploader.baseURLFilechunk = _fileChunkConfigs.FileChunkServiceEndpoint + _fileChunkConfigs.FileChunkServiceGetChunkInfoCmd;
                uploader.baseURLPresignFileChunk = _fileChunkConfigs.FileChunkServiceEndpoint + _fileChunkConfigs.PreSignedURLGenerationCmd;
                // changeproxy receives the same two URLs as the uploader, so both clients use the
                // same chunk service.
                changeproxy = new DalnotixSyncApi(uploader.baseURLFilechunk, uploader.baseURLPresignFileChunk);
                 status = true;
            }

            return status;
        }

        /// <summary>
        /// Callers can only assign this delegate; the private getter keeps reading it inside this
        /// class.
        /// </summary>
        public Dalnotix.Synchronization.Common.Storage.ContainerProgressDelegate ContainerProgress { private get; set; }

        /// <summary>
        /// CreateFolderTree
        /// </summary>
        /// <param name="folders"></param>
        /// <returns></returns>
        public IList<IContainerFolderTree> CreateFolderTree(IEnumerable<IContainerFolderTree> folders)
        {
            // Converts each local container tree into one SDK FolderTree, keyed by ContainerId,
            // whose root folders come from PrepareRemoteFolderTree, then sends all trees in a
            // single changeproxy call.
            List<JaldeRio.WebApi.sdk.Entities.FolderTree> remotefoldertrees = new List<JaldeRio.WebApi.sdk.Entities.FolderTree>();
            foreach(var folder in folders)
            {
                var remotefolder = new JaldeRio.WebApi.sdk.Entities.FolderTree()
               {
                   PINProjectID = folder.ContainerId,
                   RootFolders = PrepareRemoteFolderTree(folder.RootFolders)
               };
                remotefoldertrees.Add(remotefolder);
            }
            // Requires a linked session because it goes through changeproxy; a null response would
            // throw on the next check.
            CreateFolderTreeResponse response = changeproxy.CreateFolderTree(remotefoldertrees);

            
            List<IContainerFolderTree> localfoldertree = new List<IContainerFolderTree>();
            // A null FolderTree in the response gives an empty list rather than null, so callers
            // can always enumerate the result.
            if (response.FolderTree != null)
            {
                foreach (FolderTree remotefolder in response.FolderTree)
                {
                    localfoldertree.Add(new CollaborationContainerFolderTree(remotefolder));
                }
            }

            return localfoldertree;
           
        }

        /// <summary>
        /// IsLastSyncContextUpdateRequire
        /// </summary>
        /// <param name="lastsyncContext"></param>
        /// <param name="lastSynccontext"></param>
        /// <returns></returns>
        public bool IsLastSyncContextUpdateRequire(string lastsyncContext, out string lastSynccontext)
        {
            // The out value and the result both come from changeproxy; this method only adds the
            // configured change-set URL.
            return this.changeproxy.IsLastSyncContextUpdateRequire(lastsyncContext, out lastSynccontext, getChangesetURL);
        }

        /// <summary>
        /// UpdatelastSyncContext
        /// </summary>
        /// <param name="lastsyncContext"></param>
        /// <returns></returns>
        public string UpdatelastSyncContext(string lastsyncContext, DateTime lastJobtime, string CurrentSyncTime)
        {
            // Forwards the stored context, the last job time and the current sync time, plus the
            // change-set URL, and returns the context string changeproxy produces.
            return this.changeproxy.UpdatelastSyncContextTime(lastsyncContext, lastJobtime,CurrentSyncTime, getChangesetURL);
        }
      
        /// <summary>
        /// DownloadFile
        /// </summary>
        /// <returns></returns>
        public bool DownloadFile(string originalFileName, string bucketName, int projectId, int accountId, string path, long documentId, long documentRevisionId, bool withMarkup, bool isImage)
        {
            // The SDK call takes its arguments in a different order: bucketName moves from second
            // place to after path, so keep that order when changing either signature.
            return this.changeproxy.DownloadFile(originalFileName, projectId, accountId, path, bucketName, documentId, documentRevisionId, withMarkup, isImage);
        }

        /// <summary>
        /// GetChanges
        /// </summary>
        /// <param name="containerIds"></param>
        /// <param name="folderIds"></param>
        /// <param name="lastSyncContext"></param>
        /// <param name="activeDb"></param>
        /// <returns></returns>
        public IChangeSet GetChanges(IEnumerable<int> containerIds, IEnumerable<int> folderIds, string lastSyncContext, int activeDb)
        {
            // Requests the changes since lastSyncContext for the given containers and folders on
            // the active database.
            var response = this.changeproxy.GetChangeSet(containerIds, folderIds, lastSyncContext, activeDb,getChangesetURL);
            // IsLinked is copied before the status is checked, so it is carried even when the
            // status is neither Success nor Failure.
            var aldeliaChangeSet = new Dalnotix.StorageProviders.AldeLia.Entities.AldeLiaChangeSet() { IsLinked = response.IsLinked };

            // On Success the new context is recorded and each remote item is wrapped; a null
            // remote ChangeSet becomes an empty list, so callers can tell "no changes" from a
            // failure.
            if (response.Status == ResponseStatus.Success)
            {
                aldeliaChangeSet.LastSyncContext = response.ChangeContext;
                if (response.ChangeSet != null)
                {
                    var aldeliaChangeItems = new List<AldeLiaChangeItem>();
                    foreach (JaldeRio.WebApi.sdk.Entities.ChangeItem remoteChangeItem in response.ChangeSet)
                    {    
                        aldeliaChangeItems.Add(new AldeLiaChangeItem(remoteChangeItem));
                    }
                    
                    aldeliaChangeSet.ChangeSet = aldeliaChangeItems;
                }
                else
                    aldeliaChangeSet.ChangeSet = new List<AldeLiaChangeItem>();
            }
            
            // Failure returns null. Any other status returns the object with only IsLinked set,
            // leaving LastSyncContext and ChangeSet at their defaults.
            if (response.Status == ResponseStatus.Failure)
            {
                return null;
            }

            return aldeliaChangeSet;
        }
        
        /// <summary>
        /// GetContainerCount
        /// </summary>
        /// <param name="containerNameContains"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public int GetContainerCount(string containerNameContains = null, int orderBy = 0)
        {
            // Asks for page 1 with a page size of 2 only to read the total count from the page
            // range, not to use the returned projects.
            var getProjectListResponse = this.changeproxy.GetAllProjectList(1, 2, containerNameContains, orderBy, true);
            // Stays -1 when the request fails or returns no projects, which is how callers tell
            // "unknown" from a real count of zero.
            var conatinerCount = -1;
            if (getProjectListResponse.Status == ResponseStatus.Success)
            {
                if (getProjectListResponse.Projects != null && getProjectListResponse.Projects.Length > 0)
                {
                    // Takes the text after the first '/' in ContentRange: for a value of the form
                    // "x/37" the result is 37. A ContentRange without '/' throws
                    // IndexOutOfRangeException, and non-numeric text throws FormatException.
                    conatinerCount = int.Parse(getProjectListResponse.PageRange.ContentRange.Split('/')[1]);
                }
                else
                {
                    JaldeRio.WebApi.sdk.Log.WriteLog("No active projects found", Severity.Minor);       
                }
            }

            return conatinerCount;
        }
        
        /// <summary>
        /// GetContainerDetails
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="containerType"></param>
        /// <returns></returns>
        public IContainer GetContainerDetails(int containerId, int containerType)
        {
            // The response status is not checked; the ProjectInfo is wrapped whatever the outcome.
            // containerType is ignored.
            var response = this.proxy.GetProjectDetails(containerId);
            return new AldeLiaContainer(response.ProjectInfo);
        }

        /// <summary>
        /// GetContainerFolderList
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="containerType"></param>
        /// <param name="folderid"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="folderNameContains"></param>
        /// <returns></returns>
        public IContainerFolderList GetContainerFolderList(int containerId, int containerType, bool? isLatestDocumentHidden, int folderid, int? pageNo, int? pageSize, string folderNameContains = null)
        {
            // Sends fixed sort and filter arguments ("OrdinalNumber" and the constant zeros and
            // strings); only the container, folder and paging values come from the caller.
            var response = this.proxy.GetFolderList(containerId, folderid, pageNo, pageSize, 0, 0, "OrdinalNumber", "0", 0, "");
            var containerFolderList = new AldeLiaContainerFolderList();
            // On a failed request the result keeps its defaults: Folders is not assigned and
            // NextPage keeps its initial value.
            if (response.Status == ResponseStatus.Success)
            {
                containerFolderList.NextPage = response.PageRange.Next;
                var localRemoteFolders = new List<IContainerFolder>();
                foreach (JaldeRio.WebApi.sdk.Entities.Folder remoteFolder in response.folders)
                {
                    // Unread, Recent and MarkupRed folders are always left out. RecentMarkups is
                    // also left out only when isLatestDocumentHidden is true; null or false keeps
                    // it. Example: with true, a RecentMarkups folder is dropped; with null it is
                    // wrapped and returned.
                    if (isLatestDocumentHidden != null && isLatestDocumentHidden == true)
                    {
                        if (remoteFolder.FolderType != (int)FolderType.Unread && remoteFolder.FolderType != (int)FolderType.Recent && remoteFolder.FolderType != (int)FolderType.RecentMarkups && remoteFolder.FolderType != (int)FolderType.MarkupRed)
                        {
                            localRemoteFolders.Add(new AldeLiaContainerFolder(remoteFolder));
                        }
                    }
                    else
                    {
                        if (remoteFolder.FolderType != (int)FolderType.Unread && remoteFolder.FolderType != (int)FolderType.Recent && remoteFolder.FolderType != (int)FolderType.MarkupRed)
                        {
                            localRemoteFolders.Add(new AldeLiaContainerFolder(remoteFolder));
                        }
                    }
                }

                containerFolderList.Folders = localRemoteFolders;
            }
            return containerFolderList;
        }
        
        /// <summary>
        /// GetContainerItems
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="containerType"></param>
        /// <param name="folderID"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="recursive"></param>
        /// <param name="nameContains"></param>
        /// <returns></returns>
        public IContainerItems GetContainerItems(int containerId, int containerType, int? folderID, int? pageNo, int? pageSize, int? recursive = 0, string nameContains = null)
        {

            // The fifth argument is always 1, whatever the recursive parameter holds.
            var response = this.changeproxy.GetProjectItems(containerId, folderID, pageNo, pageSize, 1, nameContains);
            // A failed listing is retried exactly once; the second response is used whatever its
            // status.
            if (response.Status != ResponseStatus.Success)
            {
                Log.WriteLog("GetProjectItems failed - retrying", Severity.Debug);
                response = this.changeproxy.GetProjectItems(containerId, folderID, pageNo, pageSize, 1, nameContains);
            }
            var items = new AldeLiaContainerItems();
            if (response.Status == ResponseStatus.Success)
            {
                // Folders and Documents are set to empty lists when the server returns null, so on
                // success neither is ever null.
                items.NextPage = response.PageRange.Next;
                if (response.Folders != null)
                {
                    var localRemoteFolders = new List<AldeLiaContainerFolder>();
                    foreach (JaldeRio.WebApi.sdk.Entities.Folder remoteFolder in response.Folders)
                    {
                        localRemoteFolders.Add(new AldeLiaContainerFolder(remoteFolder));
                    }
                    items.Folders = localRemoteFolders;
                }
                else
                {
                    items.Folders = new List<AldeLiaContainerFolder>();
                }

                if (response.Documents != null)
                {
                    var localRemoteDocuments = new List<AldeLiaContainerDocument>();
                    foreach (JaldeRio.WebApi.sdk.Entities.Document remoteDocument in response.Documents)
                    {
                        localRemoteDocuments.Add(new AldeLiaContainerDocument(remoteDocument));
                    }
                    items.Documents = localRemoteDocuments;
                }
                else
                {
                    items.Documents = new List<AldeLiaContainerDocument>();
                }
            }
            else
            {
                // NextPage -2 marks a failed listing to callers, separate from any page number the
                // server returns on success.
                items.NextPage = -2;
            }
            return items;
        }

        /// <summary>
        /// GetContainerList
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="containerNameContains"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public IContainerList GetContainerList(int? pageNo, int? pageSize, string containerNameContains = null, int orderBy = 0)
        {
            // Success copies the next page and wraps every project; Projects is enumerated without
            // a null check. On failure an empty list object with default NextPage is returned.
            var getProjectListResponse = this.changeproxy.GetAllProjectList(pageNo, pageSize, containerNameContains, orderBy, true);
            var containerList = new AldeLiaContainerList();
            if (getProjectListResponse.Status == ResponseStatus.Success)
            {
                containerList.NextPage = getProjectListResponse.PageRange.Next;
                var localContainers = new List<IContainer>();
                foreach (JaldeRio.WebApi.sdk.Entities.ProjectInfo remoteProject in getProjectListResponse.Projects)
                {
                    localContainers.Add(new AldeLiaContainer(remoteProject));
                }
                containerList.Containers = localContainers;
            }
            return containerList;
        }

        public bool RemoveFolder(int containerId, int containerType, int folderID, bool recursive, bool isGuestProject = false)
        {
            // Returns true only for a Success status and false for a null response or a null
            // error. An error message containing the decimal text of
            // ErrorCode.UserDoesNotHavePermission is turned into a PermissionDeniedException for
            // this folder ID.
            var response = proxy.RemoveFolder(folderID, containerId, recursive, (int)EntityType.ProjectFolder, isGuestProject);
            if (response != null)
            {
                if (response.Status == JaldeRio.WebApi.sdk.Entities.ResponseStatus.Success)
                    return true;

                if (response.Error != null)
                {
                    if (!string.IsNullOrEmpty(response.Error.Message) && response.Error.Message.Contains(((int)ErrorCode.UserDoesNotHavePermission).ToString()))
                        throw new Dalnotix.Synchronization.Common.Exceptions.PermissionDeniedException("", folderID);
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        public void RemoveUploadedFileByToken(string filetoken)
        {
            // Forwards the token to proxy and returns nothing, so the caller gets no indication of
            // the outcome.
            proxy.RemoveUploadedFileByToken(filetoken);
        }

        /// <summary>
        /// Only the project, revision, new name and document ID are sent; the SDK call's second
        /// argument is an empty string, and the result is its bool unchanged.
        /// </summary>
        public bool RenameDocument(int containerId, int containerType, int folderID, int documentID, string documentName, int documentRevisionId)
        {
            Document document = new Document();
            document.PINProjectID = (int)containerId;
            document.DocumentRevisionID = (int)documentRevisionId;
            document.DocumentName = documentName;
            document.ProjectDocumentID = (int)documentID;
            
            return proxy.EditDocumentAttributes(document, "");
        }

        public bool RenameFolder(int containerId, int containerType, int folderID, int parentFolderID, string folderName, string oldFolderName)
        {
            // RenameFolder follows the same result rules as RemoveFolder: true only for Success,
            // PermissionDeniedException when the message contains the permission error code, false
            // otherwise.
            Folder folder = new Folder() { PINProjectID = (int)containerId, ProjectFolderID = (int)folderID, ParentFolderID = (int)parentFolderID, FolderName = folderName, OldFolderName = oldFolderName};
            RenameFolderResponse response = proxy.RenameFolder(folder);

           
            if (response != null)
            {
                if (response.Status == JaldeRio.WebApi.sdk.Entities.ResponseStatus.Success)
                    return true;

                if (response.Error != null)
                {
                    if (!string.IsNullOrEmpty(response.Error.Message) && response.Error.Message.Contains(((int)ErrorCode.UserDoesNotHavePermission).ToString()))
                        throw new Dalnotix.Synchronization.Common.Exceptions.PermissionDeniedException("", folderID);
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        public IEnumerable<IFileUploadTokenInfo> UploadFiles(int containerId, int folderid, IEnumerable<string> files, int accountId, int userId, string s3Bucket, int filePublishingOption)
        {
            // The uploader call returns a single UploadFileInformation for the whole file list.
            UploadFileInformation response = uploader.uploadFile(containerId, userId, folderid, files, accountId, s3Bucket, filePublishingOption);

            // The list therefore holds at most one token entry. A null response returns null
            // instead of an empty list, so callers must check for null.
            var result = new List<IFileUploadTokenInfo>();
            if (response != null)
            {
                result.Add(new FileUploadTokenInfo(response.FilePath, response.FileToken));
            }
            else
            {
                return null;
            }

            return result;
        }

        public List<KeyValuePair<string, string>> GetS3InfoForAccount(int pwAccountId)
        {
            // Looks up the storage bucket settings for one account through proxy.
            AccountBucketMap result = proxy.GetS3InfoForAccount(pwAccountId);
            var s3 = new S3Info();
            List<KeyValuePair<string, string>> listOfResult = new List<KeyValuePair<string, string>>();
            if (result != null)
            {
                // The keys come from a new S3Info's S3BucketName and S3RootPath (as text) and the
                // values from the account's bucket map, giving two pairs; a null map gives an
                // empty list.
                listOfResult.Add(new KeyValuePair<string, string>(s3.S3BucketName, result.BucketName));
                listOfResult.Add(new KeyValuePair<string, string>(s3.S3RootPath.ToString(), result.RootPath));                
            }
            return listOfResult;
        }

        /// <summary>
        /// Set by the host and read only by the FileCompleted handlers wired in the constructor.
        /// </summary>
        public Dalnotix.Synchronization.Common.Storage.FileUploadSuccessDelegate UploadSuccess { private get; set; }

        /// <summary>
        /// Set by the host and read only by the uploader's FileError handler, which decides the
        /// message and flag passed to it.
        /// </summary>
        public Dalnotix.Synchronization.Common.Storage.FileUploadFailedDelegate UploadFailed { private get; set; }

        /// <summary>
        /// Copies each root folder's name and ParentFolderID into a new SDK folder and builds its
        /// subtree through CreateRemoteChildFolders. The roots' ChildFolders are enumerated without
        /// a null check, while deeper levels are checked.
        /// </summary>
        private IEnumerable<JaldeRio.WebApi.sdk.Entities.Folder> PrepareRemoteFolderTree(IEnumerable<IContainerFolder> folders)
        {
            IList<JaldeRio.WebApi.sdk.Entities.Folder> remotefolders = new List<JaldeRio.WebApi.sdk.Entities.Folder>();
            JaldeRio.WebApi.sdk.Entities.Folder remotefolder;
            foreach (IContainerFolder rootfolder in folders)
            {
                remotefolder = new JaldeRio.WebApi.sdk.Entities.Folder();
                remotefolder.FolderName = rootfolder.FolderName;
                remotefolder.ParentFolderID = rootfolder.ParentFolderID;
                remotefolder.ChildFolders = new List<JaldeRio.WebApi.sdk.Entities.Folder>();
                foreach (IContainerFolder childfolder in rootfolder.ChildFolders)
                {
                    CreateRemoteChildFolders(childfolder, remotefolder);
                }
                remotefolders.Add(remotefolder);
            }
            return remotefolders;
        }

        /// <summary>
        /// Adds one SDK folder for currentfolder under rootfolder, then repeats for its children.
        /// Nested folders carry only a name; their place in the tree comes from nesting alone.
        /// </summary>
        private void CreateRemoteChildFolders(IContainerFolder currentfolder, JaldeRio.WebApi.sdk.Entities.Folder rootfolder)
        {
            JaldeRio.WebApi.sdk.Entities.Folder remotefolder = new JaldeRio.WebApi.sdk.Entities.Folder();
            remotefolder.FolderName = currentfolder.FolderName;

            // Each append wraps the existing sequence in another Concat. Three children a, b, c
            // give Concat(Concat(Concat(list, [a]), [b]), [c]), a lazy sequence rather than a
            // List.
            rootfolder.ChildFolders = rootfolder.ChildFolders.Concat(new JaldeRio.WebApi.sdk.Entities.Folder[] { remotefolder });

            // A folder without children keeps its default ChildFolders. The new folder is appended
            // before its own children are added, which works because the parent holds a reference
            // to the same object.
            if (currentfolder.ChildFolders != null && currentfolder.ChildFolders.Any())
            {
                remotefolder.ChildFolders = new List<JaldeRio.WebApi.sdk.Entities.Folder>();
                foreach (IContainerFolder childfolder in currentfolder.ChildFolders)
                {
                    CreateRemoteChildFolders(childfolder, remotefolder);
                }
            }
        }

        private JaldeRio.WebApi.sdk.Entities.ErrorInfo GetErrorInfo(IContainerFolder folder)
        {
            return new JaldeRio.WebApi.sdk.Entities.ErrorInfo()
            {
                ErrorCode = folder.ErrorInfo.ErrorCode,
                ErrorMessage = folder.ErrorInfo.ErrorMessage
            };
        }

        public IUser User
        {
            get
            {
                // A new wrapper is built from the current Authenticator user on every access; a
                // UserId of zero or less returns null, which is how "no signed-in user" is
                // reported.
                var user = new AldeLiaUser(Authenticator.CurrentUser);
                if (user.UserId <= 0)
                    return null;

                return user;
            }
        }

        /// <summary>
        /// Invoked through Authenticator.AuthenticationAction, wired in the constructor.
        /// </summary>
        public LoginError LoginFailed { private get; set; }

       

        /// <summary>
        /// Always returns true. Any exception, including the NullReferenceException from unlinking
        /// before LinkUser has run, is written as a trace warning and swallowed.
        /// </summary>
        public bool LogOut(bool unlink)
        {
            try
            {
                if (unlink)
                {
                    // Unlinking runs first inside the same try, so when it throws the user logout
                    // below is skipped.
                    this.changeproxy.UnLink();
                }
                   

                if (Authenticator.CurrentUser != null)
                {
                    Authenticator.LogoutUser();
                    if (!string.IsNullOrEmpty(Authenticator.TenentAppID))
                        Authenticator.TenentAppID = string.Empty;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceWarning(e.Message);
            }

            return true;
        }

        public LoginResponse LoginUser(string email, string password, out int authSecurityMode, out string authenticationFailureMessage, bool iscacheenabled = false)
        {
            authSecurityMode = 0;
            authenticationFailureMessage = string.Empty;

            // TenentAppID is cleared for the login call and set to "RENTANO" right after, whatever
            // the login result.
            Authenticator.TenentAppID = string.Empty;
            GetUserDetailsResponse response = Authenticator.LoginRENTANOUserClient(email, password, "", -1,false);
            Authenticator.TenentAppID = "RENTANO";
            if (response.Status == ResponseStatus.Success)
            {
                authSecurityMode = response.userDetails.AuthSecurityMode;
                return LoginResponse.Success;
            }
            else
            {
                // Only these six HTTP statuses lead to error parsing and attempt messages; any
                // other failure returns Failure with an empty message.
                if (response.HttpStatusCode == HttpStatusCode.Forbidden 
                    || response.HttpStatusCode == HttpStatusCode.BadGateway
                    || response.HttpStatusCode == HttpStatusCode.Unauthorized
                    || response.HttpStatusCode == HttpStatusCode.NotFound
                    || response.HttpStatusCode == HttpStatusCode.PaymentRequired
                    || response.HttpStatusCode == HttpStatusCode.NotAcceptable)
                {    
                    string message = string.Empty;
                    ErrorInfo errorInfo = new ErrorInfo();
                    if (response.Error != null)
                    {
                        // Example: "A: 1234 text: detail" splits on ':' into "A", " 1234 text" and
                        // " detail"; trimming and splitting the second part gives code 1234, and
                        // the message is " detail" with its leading space kept. A non-numeric
                        // first word makes Convert.ToInt32 throw FormatException.
                        string[] strMessages = response.Error.Message.Split(':');

                        if (strMessages.Length > 1)
                        {
                            var val = strMessages[1].TrimStart(' ');
                            string[] description = val.Split(' ');
                            if (description.Length > 0)
                                errorInfo.ErrorCode = Convert.ToInt32(description[0]);
                            errorInfo.ErrorMessage = strMessages.Length > 2 ? strMessages[2].ToString() : string.Empty;
                        }
                    }
                    // A temporary-password error code returns TemporaryPassword with the server's
                    // message so the caller can ask for a new password.
                    if (errorInfo != null && errorInfo.ErrorCode == (int)Synchronization.Common.Exceptions.SyncoutErrorCode.TEMP_PWD_NOT_FOUND)
                    {
                        authenticationFailureMessage = errorInfo.ErrorMessage.ToString();
                        return LoginResponse.TemporaryPassword;
                    }
                    else if (errorInfo != null)
                    {
                        // These three codes return Failure with the server's text instead of the
                        // generic invalid-credentials wording.
                        if (errorInfo.ErrorCode == (int)ErrorCode.AppSwitched || errorInfo.ErrorCode == (int)ErrorCode.ClientUpdationRequired || errorInfo.ErrorCode == (int)ErrorCode.NotEnterprise)
                        {
                            authenticationFailureMessage = errorInfo.ErrorMessage.ToString();
                            return LoginResponse.Failure;
                        }
                    }
                    // The attempt wording follows the server count: 1 gives "1 more attempt", 3
                    // gives "3 more attempts", and zero or less gives plain "Invalid
                    // credentials.".
                    if (response.RemainingLoginAttemptCount > 0)
                    {
                        if (response.RemainingLoginAttemptCount == 1)
                        {
                            authenticationFailureMessage = "Invalid credentials. You have " + response.RemainingLoginAttemptCount.ToString() + " more attempt remaining.";
                        } else
                        {
                            authenticationFailureMessage = "Invalid credentials. You have " + response.RemainingLoginAttemptCount.ToString() + " more attempts remaining.";
                        }
                    } else
                    {
                        authenticationFailureMessage = "Invalid credentials.";
                    }
                    
                    return LoginResponse.Failure;
                }
                return LoginResponse.Failure;
            }
        }

        public LoginResponse LoginViaSSO(string login, string samlResponseorTokenKey, bool isAutoLogin, out string authenticationFailureMessage, out string token)
        {
            authenticationFailureMessage = string.Empty;
            token = string.Empty;
            // Unlike LoginUser, the tenant ID is set before the call and not cleared first.
            Authenticator.TenentAppID = "RENTANO";

            GetUserDetailsResponse response;
            // isAutoLogin picks between signing in again with a stored token and validating a SAML
            // response; the second parameter carries whichever of the two applies.
            if(isAutoLogin)
            {
                response = Authenticator.AutoLoginSSOUser(login, samlResponseorTokenKey);
            }
            else
            {
                response = Authenticator.AuthorizeSAMLResponse(login, samlResponseorTokenKey);
            }
           
            if (response.Status == ResponseStatus.Success)
            {
                // On success the token returned by the server is handed back so it can be used for
                // a later auto login.
                token = response.userDetails.tokenKey;
                return LoginResponse.Success;
            }
            else
            {
                string message = string.Empty;
                ErrorInfo errorInfo = new ErrorInfo();
                if (response.Error != null)
                {
                    string[] strMessages = response.Error.Message.Split(':');

                    if (strMessages.Length > 1)
                    {
                        var val = strMessages[1].TrimStart(' ');                        
                        string[] description = val.Split(' ');
                        if (description.Length > 0)
                            errorInfo.ErrorCode = Convert.ToInt32(description[0]);
                        // Uses the same colon-based parsing as LoginUser, with the same
                        // FormatException if the first word after the first colon is not numeric.
                        errorInfo.ErrorMessage = strMessages.Length > 2 ? strMessages[2].ToString() : string.Empty;
                    }
                    if (errorInfo != null)
                    {
                        // A parsed code above zero uses the server's text, which is empty when the
                        // message had only two colon-separated parts; otherwise the generic
                        // "Authentication failed" is used. With a null Error the message stays
                        // empty.
                        if (errorInfo.ErrorCode > 0)
                        {
                            authenticationFailureMessage = errorInfo.ErrorMessage.ToString();

                        }
                        else
                        {
                            authenticationFailureMessage = "Authentication failed";
                        }

                    }
                }
                return LoginResponse.Failure;

            }

        }

        public ISSOClientInfo GetSSOInfo(string login, out string authenticationFailureMessage)
        {
            authenticationFailureMessage = string.Empty;
            // Looks up the SSO client details for the given login, sending AppSource with it.
            var response = Authenticator.ValidateEmailandGetSSOClientDetails(login, AppSource);

            if (response.Error != null)
            {
                try
                {
                    // Here the error message is parsed as JSON, unlike the colon format in the
                    // login methods. Any parse failure is logged and ignored, and only the
                    // SSO-not-enabled code fills the failure message.
                    ErrorInfo ssoErrorInfo = JsonConvert.DeserializeObject<ErrorInfo>(response.Error.Message);
                    if(ssoErrorInfo.ErrorCode == (int)ErrorCodeWeb.SSOLoginNotEnabledfOrAccount)
                    {
                        authenticationFailureMessage = ssoErrorInfo.ErrorMessage;
                    }
                    
                }
                catch (Exception)
                {
                    Log.WriteLog("JSON parsing failed", Severity.Error);
                }
             }
            // The client info is built from the response even when an error was present.
            SSOClientInfo ssoclientInfo = new SSOClientInfo(response);
            return ssoclientInfo;

        }

        public LoginResponse ValidatePIN(string PIN, out string authenticationFailureMessage)
        {
            authenticationFailureMessage = string.Empty;
            // Validates the PIN against AppId through the Authenticator.
            GetUserDetailsResponse response = Authenticator.ValidatePIN(PIN, AppId);
            if (response.Status == ResponseStatus.Success)
                return LoginResponse.Success;
            else
            {
                // Unlike LoginUser, a failure with any HTTP status outside these six returns
                // LoginResponse.Error, not Failure.
                if (response.HttpStatusCode == HttpStatusCode.Forbidden ||
                    response.HttpStatusCode == HttpStatusCode.BadGateway ||
                    response.HttpStatusCode == HttpStatusCode.Unauthorized ||
                    response.HttpStatusCode == HttpStatusCode.NotFound ||
                    response.HttpStatusCode == HttpStatusCode.PaymentRequired ||
                    response.HttpStatusCode == HttpStatusCode.NotAcceptable)
                {
                    string message = string.Empty;
                    ErrorInfo errorInfo = new ErrorInfo();

                    if (response.Error != null)
                    {
                        string[] strMessages = response.Error.Message.Split(':');

                        if (strMessages.Length > 1)
                        {
                            var val = strMessages[1].TrimStart(' ');
                            string[] description = val.Split(' ');
                            if (description.Length > 0)
                                errorInfo.ErrorCode = Convert.ToInt32(description[0]);
                            errorInfo.ErrorMessage = strMessages.Length > 2 ? strMessages[2].ToString() : string.Empty;
                        }
                    }

                    // An expired temporary PIN returns TemporaryPin with the server's message
                    // ahead of the attempt-count wording.
                    if (errorInfo != null && errorInfo.ErrorCode == (int)ErrorCode.UserTemporaryPinExpired)
                    {
                        authenticationFailureMessage = errorInfo.ErrorMessage.ToString();
                        return LoginResponse.TemporaryPin;
                    }

                    // Same singular and plural rule as LoginUser: 1 gives "attempt", more gives
                    // "attempts", zero or less gives plain "Invalid PIN.".
                    if (response.RemainingPINAttemptCount > 0)
                    {
                        if (response.RemainingPINAttemptCount == 1)
                        {
                            authenticationFailureMessage = "Invalid PIN. You have " + response.RemainingPINAttemptCount.ToString() + " more attempt remaining.";
                        } else
                        {
                            authenticationFailureMessage = "Invalid PIN. You have " + response.RemainingPINAttemptCount.ToString() + " more attempts remaining.";
                        }
                    }else
                    {
                        authenticationFailureMessage = "Invalid PIN.";
                    }

                    return LoginResponse.Failure;
                }
                else
                {
                    return LoginResponse.Error;
                }
            }

        }

        //To Link the user with client id and do a dataupdate first time
        public LoginResponse LinkUser()
        {
            //get ExecutingAssembly version 
            Assembly ass = Assembly.GetExecutingAssembly();
            // The version comes from the file version resource of this assembly's file on disk,
            // found through its Location.
            System.Diagnostics.FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(ass.Location);
            string AppVersion = myFileVersionInfo.FileVersion;
            // The chunk settings have to be loaded first because Link is called on the changeproxy
            // that initializeFileChunkConfigs creates; when loading fails, linking is not tried.
            if (!initializeFileChunkConfigs())
                return LoginResponse.Failure;
            else
            {
                // Registers this client with its version, the OS version string, the
                // Synchronization client type and the CLServices OS type; the returned bool alone
                // decides Success or Failure.
                if (changeproxy.Link(AppVersion.ToString(), Environment.OSVersion.ToString(), (int)Synchronization.Common.Storage.Entities.ClientType.Synchronization, OSType.CLServices))
                    return LoginResponse.Success;
                else
                    return LoginResponse.Failure;
            }
        }

        /// <summary>
        /// RemoveDocument
        /// </summary>        
        /// <param name="containerId"></param>
        /// <param name="containerType"></param>
        /// <returns></returns>
        public bool RemoveDocument(int containerId, int containerType, int folderID, int documentID, string fileSize, int documentRevisionId, string documentName)
        {
            // Sends a one-element list of the document to remove.
            List<Document> documents = new List<Document>();
            documents.Add(new Document()
            {
                PINProjectID = containerId,
                ProjectDocumentID = documentID,
                DocumentRevisionID = documentRevisionId,
                Filesize = fileSize,
                ProjectFolderID = folderID,
                DocumentName = documentName
            });
            JaldeRio.WebApi.sdk.Entities.RemoveDocsRENTANOResponse response = proxy.RemoveDocsRENTANO(documents, containerId, null);
            // Success requires a Success status and an empty FailedDocsId; a Success status that
            // still lists the document as failed returns false.
            return response.Status == JaldeRio.WebApi.sdk.Entities.ResponseStatus.Success && !(response.FailedDocsId.Count() > 0);
        }

        public string GetDownloadURL(int containerId, int containerType, int containerDocumentId, int containerRevisionId)
        {
            GetDownloadURLResponse response = changeproxy.GetDownloadURL(containerId, containerDocumentId, containerRevisionId);
            // The response's Error is thrown as an exception instead of returning null, so callers
            // must catch it.
            if (response.Error != null)
                throw response.Error;

            return response.DownloadURL;
        }


        public string GetImageDownloadURL(int containerId, int containerDocumentId)
        {
            // No error check is made here; the URL is returned as the response holds it.
            GetDownloadURLResponse response = changeproxy.GetImageDownloadURL(containerId, containerDocumentId);
            return response.DownloadURL;
        }

        public IFileUploadStatusInfo GetUploadStatusInfo(string filetoken)
        {
            // A null status from proxy returns null; otherwise the SDK status is wrapped for the
            // framework.
            FileStatusInfo fileinfo = proxy.GetFileStatus(filetoken);
            if (fileinfo != null)
                return new AldeLiaFileStatusInfo(fileinfo);

            return null;
        }

        public IContainerDocument GetProjectDocumentRevisionDetail(int documentRevisionId, int pinprojectid)
        {
            // The false flag is passed as-is to the SDK call; the result is null when the response
            // or its Document is null.
            GetDocumentResponse response = proxy.GetProjectDocumentRevisionDetail(documentRevisionId, pinprojectid, false);
            AldeLiaContainerDocument containerDocument = null;
            if (response != null && response.Document != null)
            {
                containerDocument = new AldeLiaContainerDocument(response.Document);
            }
            return containerDocument;
        }

        public IContainerFolder GetContinerFolderByIdandContainerId(int containerId, int folderId)
        {
            // A null ContainerFolder returns null, while a null response would throw on this
            // check.
            GetContainerFolderResponse response = this.changeproxy.GetContinerFolderByIdandPinProjectId(containerId, folderId);
            if (response.ContainerFolder != null)
            {
                return new AldeLiaContainerFolder(response.ContainerFolder); 
            }
            return null;
        }

        public string IconResourcePath
        {
            // Same resource-reference form as BrandingResourcePath.
            get { return @"Dalnotix.StorageProviders.AldeLia;component/Resources/pwc-favicon.ico"; }
        }

        public string NotificationIconResourcePath
        {
            get { return @"Dalnotix.StorageProviders.AldeLia;component/Resources/NotificationIcon.ico"; }
        }
        #region PC-C

        public IContainerItems GetLatestFoldersItem(int containerId, int? pageNo, int? pageSize, int orderBy = 0)
        {
            // Follows the same single-retry and NextPage -2 rules as GetContainerItems, but
            // returns documents only.
            var response = this.changeproxy.GetLatestDrawingItems(containerId, pageNo, pageSize, orderBy);
            if (response.Status != ResponseStatus.Success)
            {
                Log.WriteLog("GetProjectItems failed - retrying", Severity.Debug);
                response = this.changeproxy.GetLatestDrawingItems(containerId, pageNo, pageSize, orderBy);
            }
            var items = new AldeLiaContainerItems();
            if (response.Status == ResponseStatus.Success)
            {
                items.NextPage = response.PageRange.Next;
                // Folders is always an empty list here, because this listing carries no folders.
                items.Folders = new List<AldeLiaContainerFolder>();
               
                if (response.Documents != null)
                {
                    var localRemoteDocuments = new List<AldeLiaContainerDocument>();
                    foreach (JaldeRio.WebApi.sdk.Entities.Document remoteDocument in response.Documents)
                    {
                        localRemoteDocuments.Add(new AldeLiaContainerDocument(remoteDocument));
                    }
                    items.Documents = localRemoteDocuments;
                }
                else
                {
                    items.Documents = new List<AldeLiaContainerDocument>();
                }
            }
            else
            {
                items.NextPage = -2;
            }
            return items;
        }

        public IContainerItems GetGalleryItems(int containerId, int folderid, int? pageNo, int? pageSize, int orderBy = 0)
        {
            // folderid is not sent to the server; it is only given to each AldeLiaContainerFolder
            // built from an album. Albums map to folders and images to documents.
            var response = this.changeproxy.GetGalleryItems(containerId, pageNo, pageSize, orderBy);
            // Retried once on failure, as in the other listings; a second failure gives NextPage
            // -2.
            if (response.Status != ResponseStatus.Success)
            {
                Log.WriteLog("GetGalleryItems failed - retrying", Severity.Debug);
                response = this.changeproxy.GetGalleryItems(containerId, pageNo, pageSize, orderBy);
            }
            var items = new AldeLiaContainerItems();
            if (response.Status == ResponseStatus.Success)
            {
                items.NextPage = response.PageRange.Next;
                if (response.Albums != null)
                {
                    var localAlbums = new List<AldeLiaContainerFolder>();
                    foreach (JaldeRio.WebApi.sdk.Entities.Album remoteAlbum in response.Albums)
                    {
                        localAlbums.Add(new AldeLiaContainerFolder(remoteAlbum, folderid));
                    }
                    items.Folders = localAlbums;
                }
                else
                {
                    items.Folders = new List<AldeLiaContainerFolder>();
                }
                if (response.Images != null)
                {
                    var localImages = new List<AldeLiaContainerDocument>();
                    foreach (JaldeRio.WebApi.sdk.Entities.Image remoteImage in response.Images)
                    {
                        localImages.Add(new AldeLiaContainerDocument(remoteImage));
                    }
                    items.Documents = localImages;
                }
                else
                {
                    items.Documents = new List<AldeLiaContainerDocument>();
                }
            }
            else
            {
                items.NextPage = -2;
            }
            return items;
        }

        public IContainerItems GetAlbumItems(int containerId, int albumId, int? pageNo, int? pageSize, int orderBy = 0)
        {
            // albumId is both sent with the request and given to each album wrapper, following
            // GetGalleryItems' album-to-folder and image-to-document mapping.
            var response = this.changeproxy.GetAlbumItems(containerId, albumId, pageNo, pageSize, orderBy);
            if (response.Status != ResponseStatus.Success)
            {
                Log.WriteLog("GetAlbumItems failed - retrying", Severity.Debug);
                response = this.changeproxy.GetAlbumItems(containerId, albumId, pageNo, pageSize, orderBy);
            }
            var items = new AldeLiaContainerItems();
            if (response.Status == ResponseStatus.Success)
            {
                items.NextPage = response.PageRange.Next;
                if (response.Albums != null)
                {
                    var localAlbums = new List<AldeLiaContainerFolder>();
                    foreach (JaldeRio.WebApi.sdk.Entities.Album remoteAlbum in response.Albums)
                    {
                        localAlbums.Add(new AldeLiaContainerFolder(remoteAlbum, albumId));
                    }
                    items.Folders = localAlbums;
                }
                else
                {
                    items.Folders = new List<AldeLiaContainerFolder>();
                }
                if (response.Images != null)
                {
                    var localImages = new List<AldeLiaContainerDocument>();
                    foreach (JaldeRio.WebApi.sdk.Entities.Image remoteImage in response.Images)
                    {
                        localImages.Add(new AldeLiaContainerDocument(remoteImage));
                    }
                    items.Documents = localImages;
                }
                else
                {
                    items.Documents = new List<AldeLiaContainerDocument>();
                }
            }
            else
            {
                items.NextPage = -2;
            }
            return items;
        }

        public bool VerifyProjectPassword(int projectId, string password)
        {
            // Pass-through that returns changeproxy's result for the project password check.
            return this.changeproxy.ValidatePassword(projectId, password);
        }

        public void InvokeWebContainer(int userId, int containerid, int folderid = 0)
        {
            // Forwards the user, container and folder to changeproxy; folderid defaults to 0 when
            // not given.
            this.changeproxy.InvokeWebContainer(userId, containerid, folderid);
        }

        public IDictionary<string, string> GetSettings()
        {
            // A null result from the server becomes an empty dictionary, so callers can always
            // enumerate the settings.
            Dictionary<string, string> settings = this.changeproxy.GetRestrictedValues();
            if (settings != null)
            {
                return settings;
            }
            return new Dictionary<string, string>();
        }

        public int GetLatestPrivilegeForContainer(long containerId, long userId)
        {
            int privilege = 0;
            // The initial 0 is always overwritten by the server's value, which is returned
            // unchanged.
            privilege = this.changeproxy.GetSharedProjectLatestPrivilege(containerId, userId);
            return privilege;
        }

        public int GetAccountIdForUser(int userId)
        {
            int accountId = 0;
            // Returns proxy's value directly; the initial 0 has no effect.
            accountId = proxy.GetAccountIdForUser(userId);
            return accountId;
        }

        public int GetProjectAccountId(int containerId)
        {
            int accountId = 0;
            // Returns 0 when the details request fails; on success the account comes from the
            // project owner, which must be non-null.
            var response = proxy.GetProjectDetails(containerId);
            if (response.Status == ResponseStatus.Success)
            {
                accountId = response.ProjectInfo.ProjectOwner.PWAccountID;
            }
            return accountId;
        }
        #endregion
    }
}
