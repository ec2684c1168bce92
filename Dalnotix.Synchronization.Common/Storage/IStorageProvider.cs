/*
 * Contract for the storage backend the sync client talks to. It covers authentication, paged
 * browsing of containers and folders, and create, move, rename and delete of items. It also covers
 * uploads tracked by file tokens, change polling by sync context, and diagnostics log upload.
 * Results come back as return values and out parameters, and write-only delegate properties
 * receive callbacks for upload success and failure, login failure, container progress and
 * restricted IP.
 */
using System.Collections.Generic;

using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.Synchronization.Common.Storage
{
  /// <summary>
  /// Callback types assigned through the write-only properties at the end of the interface.
  /// </summary>
  public delegate void ContainerProgressDelegate(int containerid, int percentage);
  public delegate void FileUploadSuccessDelegate(int containerid, int folderId,int fileId, int version, string filePath);
  /// <summary>
  /// canRetry is passed with the error message, which defaults to an empty string.
  /// </summary>
  public delegate void FileUploadFailedDelegate(int fileId, string filePath, bool canRetry, string errorMessage = "");
  public delegate void OutOfIPRange(string displayMessage); 

  public delegate void LoginError();
  /// <summary>
  /// Five login outcomes; the aliases below map names such as INVALIDPIN and KEYINACTIVE onto them.
  /// </summary>
  public enum LoginResponse
  {
    None,
    Successful,
    AuthenticationFailure,
    GeneralFailure,
    AccountLocked,

    /// <summary>
    /// Aliases share values, so a switch can name only one of FAILED and UserUnAuthorized.
    /// </summary>
    SUCCESS = Successful,
    LoginSuccessfull = Successful,
    FAILED = AuthenticationFailure,
    UserUnAuthorized = AuthenticationFailure,
    INVALIDPIN = GeneralFailure,
    RESTReqFailed = GeneralFailure,
    KEYINACTIVE = AccountLocked,
    UserIndefinitelyLockedOut = AccountLocked
  }

  public interface IStorageProvider
  {
    //User Login
    LoginResponse LoginUser(string email, string password, out int authSecurityMode, out string authenticationFailureMessage, bool iscacheenabled = false);

    //User SSO Login
    LoginResponse LoginViaSSO(string login, string samlResponseorTokenKey,bool isAutoLogin, out string authenticationFailureMessage, out string token);

    /// <summary>
    /// Returns the SSO endpoints for a login; failure text comes back through the out parameter.
    /// </summary>
    ISSOClientInfo GetSSOInfo(string login, out string authenticationFailureMessage);

    //Enter PIN
    LoginResponse ValidatePIN(string PIN, out string authenticationFailureMessage);

    //Silent user login
    LoginResponse LinkUser();

    //Get user object
    IUser User { get; }

    //logout user
    bool LogOut(bool unlink);

    //Download Support bundle
    void DownloadFile(string url, string path, long downloadLimit = -1);

    //Get all containers details by ID.
    IContainer GetContainerDetails(int containerId, int containerType);

    //Get all folder permissions.
    IPermissionOnObjectList GetPermissionsOnFolders(int containerId, IEnumerable<int> folderIds);

    //Create new folder
    //returns -1 for failed
    //where else return >0 for success
    int CreateFolder(int containerId, int containerType, int parentFolderID, string folderName);

    //Move folder for given container
    //parentFolderID -1 for root level move
    bool MoveFolder(int containerId, int containerType, int parentFolderID, int folderID);

    //Rename Folder in container
    bool RenameFolder(int containerId, int containerType, int folderID, int parentFolderID, string folderName);

    //Remove folder in container
    bool RemoveFolder(int containerId, int containerType, int folderID, bool recursive);

    /// <summary>
    /// Document operations take the same container and folder ids as the folder operations and
    /// report success as a bool.
    /// </summary>
    bool MoveDocument(int containerId, int containerType, int folderID, int documentID);

    bool RenameDocument(int containerId, int containerType, int folderID, int documentID, string documentName);

    /// <summary>
    /// Removal also takes the file size as a string, like IContainerDocument.Filesize.
    /// </summary>
    bool RemoveDocument(int containerId, int containerType, int folderID, int documentID, string fileSize);

    //returns download url for given document or folder
    string GetDownloadURL(int containerId, int containerType, int containerDocumentID, bool downloadWithMarkup, bool forceHanlderURL = false);

    /// <summary>
    /// Single-document lookup; the result also carries the document's download URL.
    /// </summary>
    IContainerDocument GetDocumentDetails(int containerId, int containerType, int containerDocumentID);

    //get container count
    int GetContainerCount();

    /// <summary>
    /// Paged container listing; IContainerList.NextPage is 0 when no pages remain, so callers keep
    /// requesting pages until it returns 0.
    /// </summary>
    IContainerList GetContainerList(int? pageNo, int? pageSize, string containerNameContains = null, int orderBy = 0);

    /// <summary>
    /// Folder listing under folderid, paged and optionally filtered by name.
    /// </summary>
    IContainerFolderList GetContainerFolderList(int containerId, int containerType, int folderid, int? pageNo, int? pageSize, string folderNameContains = null);

    /// <summary>
    /// Takes projectID where the other methods take containerId; folderID may be null.
    /// </summary>
    IContainerFolder GetFolderDetails(int projectID, int? folderID);

    /// <summary>
    /// Folders and documents together, paged; recursive is a nullable int defaulting to 0, not a
    /// bool.
    /// </summary>
    IContainerItems GetContainerItems(int containerId, int containerType, int? folderID, int? pageNo, int? pageSize, int? recursive = 0, string nameContains = null);

    /// <summary>
    /// Returns path and token pairs; the tokens feed CancelUploadByToken, GetUploadStatusInfo and
    /// RemoveUploadedFileByToken. uploadLimit defaults to -1, like downloadLimit on DownloadFile.
    /// </summary>
    IEnumerable<IFileUploadTokenInfo> UploadFiles(int containerId, int containerType, int folderid, IEnumerable<string> files, int accountId, int userId, int documentId, string s3Bucket, string token, long uploadLimit = -1);

    /// <summary>
    /// Check made before an upload, given the container and the file size.
    /// </summary>
    bool PreconditionCheckForUpload(int containerId, long fileSize);

    /// <summary>
    /// Returns id strings for the requested number of files.
    /// </summary>
    IEnumerable<string> GetFileAndRevisionIds(int fileCount);

    /// <summary>
    /// folderid defaults to 0 when omitted.
    /// </summary>
    void InvokeWebContainer(int containerid, int folderid = 0);

    /// <summary>
    /// Polls for changes since lastSyncContext across the given containers and folders; the result
    /// carries a LastSyncContext string alongside the items.
    /// </summary>
    IChangeSet GetChanges(IEnumerable<int> containerIds, IEnumerable<int> folderIds, string lastSyncContext, int activeDb);

    //returns valid fileids for those which have been cancelled
    IList<string> CancelUploadFiles(int containerid);

    //cancel given file upload request
    string CancelUploadByToken(string filetoken);

    //create complete tree
    IList<IContainerFolderTree> CreateFolderTree(IEnumerable<IContainerFolderTree> folders);

    //Get file status details
    IFileUploadStatusInfo GetUploadStatusInfo(string filetoken);

    /// <summary>
    /// Removes an uploaded file identified by a token from UploadFiles.
    /// </summary>
    void RemoveUploadedFileByToken(string filetoken);

    #region DiagnosticsZip

    /// <summary>
    /// Account id lookup for a user, part of the diagnostics zip calls.
    /// </summary>
    int GetAccountIdForUser(int userId);

    /// <summary>
    /// The flag is passed by ref, so the caller must initialise it before the call.
    /// </summary>
    int GetProjectAccountId(int containerId, ref bool isProjectUnAccessibleToTheUser);


    /// <summary>
    /// Returns S3 details for an account as key and value string pairs.
    /// </summary>
    List<KeyValuePair<string, string>> GetS3InfoForAccount(int pwAccountId);

    ILogZipInfo GetLogZipInfo();

    /// <summary>
    /// Sends a log file; containerId and accountId are strings here, unlike elsewhere in the
    /// interface.
    /// </summary>
    void SendAsyncLogFile(string containerId, int userId, string fullFilePath, string accountId, string s3Bucket);

    #endregion

    //configs

    bool AllowRootLevelItems { get; }

    /// <summary>
    /// Singular and plural names for a container.
    /// </summary>
    string ContainerName { get; }

    string ContainerNamePlural { get; }

    /// <summary>
    /// Resource paths for icons, notification icons and branding.
    /// </summary>
    string IconResourcePath { get; }

    string NotificationIconResourcePath { get; }

    string BrandingResourcePath { get; }

    int AppId { get; }

    /// <summary>
    /// Write-only callback slots: callers assign handlers and cannot read them back.
    /// </summary>
    FileUploadSuccessDelegate UploadSuccess { set; }

    FileUploadFailedDelegate UploadFailed { set; }

    LoginError LoginFailed { set; }

    ContainerProgressDelegate ContainerProgress { set; }

    /// <summary>
    /// The handler receives a display message string.
    /// </summary>
    OutOfIPRange RestrictedIP { set; }
  }
}
