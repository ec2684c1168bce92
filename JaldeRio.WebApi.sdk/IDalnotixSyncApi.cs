/*
 * Declares logging enums for an application id, source, log type and severity, an upload action
 * enum, and the IDalnotixSyncApi interface. The interface declares operations for downloading
 * files, creating folder trees, listing projects, items and drawings, fetching change sets,
 * getting download URLs, linking and unlinking, and checking passwords, privileges and publish
 * status. It contains only declarations, with no behaviour.
 */
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk
{
    public enum LogApplicationId
    {
        Projects = 100,
        Archieves = 101,
        Facilities=102,
        PrintApp=103
    }

    public enum LogSource
    {
        [Description("WEB")]
        WEB=1,
        [Description("WEB_API")]
        WEB_API=2,
        [Description("IOS")]
        IOS=3,
        [Description("ANDROID")]
        ANDROID=4,
        [Description("WIN_SERVICE")]
        WIN_SERVICE=5,
        [Description("WIN_SYNC")]
        WIN_SYNC=6,
        [Description("MAC_SYNC")]
        MAC_SYNC=7,
    }

    public enum LogType
    {
        [Description("Info")]
        Info = 1,
        [Description("Error")]
        Error = 2,
        [Description("Wait")]
        Wait = 3
    }

    /// <summary>
    /// Debug through Fatal take 0 to 4. INFO, WARN and ERROR are aliases of Info (1), Warn (2) and
    /// Error (3), so Enum.Parse("INFO") equals Severity.Info, and ToString on 1 may return either
    /// name.
    /// </summary>
    public enum Severity
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        INFO = Info,
        WARN = Warn,
        ERROR = Error
    }

    /// <summary>
    /// None is 0, Copy is 1 and Revision is 2. Default aliases None, so default(UploadAction)
    /// equals both.
    /// </summary>
    public enum UploadAction
    {
        None,
        Copy,
        Revision,
        Default = None
    }

    public interface IDalnotixSyncApi
    {
        /// <summary>
        /// withMarkup and isImage default to false. Optional-parameter defaults are compiled into
        /// each caller, so changing them here takes effect only in callers that are recompiled.
        /// </summary>
        bool DownloadFile(string originalDocumentName, int projectId, int  accountId, string path, string bucketName, long documentId, long documentRevisionId, bool withMarkup = false, bool isImage = false);
        CreateFolderTreeResponse CreateFolderTree(IEnumerable<FolderTree> folders);
        GetProjectListResponse GetAllProjectList(int? pageNo, int? pageSize, string projectNameContains = null, int orderBy = 0, bool includeGuest = false);
        /// <summary>
        /// activeDb is a plain Int32 that defaults to 1, the same number as ActiveDb.SQL, rather
        /// than a parameter of the enum type.
        /// </summary>
        GetChangeSetResponse GetChangeSet(IEnumerable<Int32> projectIds, IEnumerable<Int32> folderIds, string lastSyncContext, Int32 activeDb = 1, string getChangeUrlBigdata = "");
        GetContainerFolderResponse GetContinerFolderByIdandPinProjectId(int projectID, int projectFolderId);
        GetDownloadURLResponse GetDownloadURL(int pinProjectId, int projectDocumentId, int documentRevisionId);
        GetDocumentListResponse GetLatestDrawingItems(int projectID, int? pageNo, int? pageSize, int orderBy = 1);

        GetProjectItemsResponse GetProjectItems(int projectID, int? folderID, int? pageNo, int? pageSize, int? recursive = 0, string nameContains = null);

        void InvokeWebContainer(int pwUserId, Int32 pinProjectId, Int32 projectFolderId = 0);
        bool Link(string appVersion, string osVersion, int systemType = 1, OSType oSType = OSType.Windows);

        bool UnLink();
        bool ValidatePassword(Int32 projectId, string password);
        int GetSharedProjectLatestPrivilege(long containerId, long userId);
        int GetPublishStatus(Int64 documentId, Int64 revisionId, int pinprojectId);
    }
}
