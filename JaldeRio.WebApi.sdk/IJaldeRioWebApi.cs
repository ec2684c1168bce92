/*
 * Declares the contract that callers of the SDK code against: one interface with no state or
 * method bodies, joining three inherited interfaces with a long list of members keyed by account,
 * project, folder, document and user ids. Data goes in through parameters and comes back as
 * response types from JaldeRio.WebApi.sdk.Entities, plain values or, for a few members, through
 * ref or out arguments written into the caller's variables. None of the return types is a Task, so
 * every call is synchronous in signature. Many members take optional parameters, whose defaults
 * are fixed here and compiled into each call made through this interface.
 */
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
namespace JaldeRio.WebApi.sdk {
    /// <summary>
    /// A class implementing this must also implement every member of IMellatiaWebApiRFI,
    /// IMellatiaWebApiPunch and IMellatiaWebApiPhoto, and a reference of this type reaches those
    /// members too. C# takes an optional parameter's default from the declaration the call binds
    /// to. A call through an IJaldeRioWebApi reference therefore sends the defaults written below,
    /// even if the implementing class declares different ones. Changing a default here only reaches
    /// callers once they are recompiled.
    /// </summary>
    public interface IJaldeRioWebApi : IMellatiaWebApiRFI, IMellatiaWebApiPunch, IMellatiaWebApiPhoto {
        UserRoleResponse GetUserRole(int userId, int pinProjectId);

        /// <summary>
        /// Omitting pinProjectID sends 0, so the project-less form and an explicit 0 are the same
        /// call.
        /// </summary>
        SharedAppSettings GetFileChunkServiceConfigs(int pinProjectID = 0);

        /// <summary>
        /// GetAccountIdForUser returns a bare int with no response wrapper, and its type matches
        /// the pWAccountID argument of GetS3InfoForAccount, so the two can be chained: user id in,
        /// account id out, account id in, bucket map out.
        /// </summary>
        int GetAccountIdForUser(int userId);
        AccountBucketMap GetS3InfoForAccount(int pWAccountID);

        /// <summary>
        /// objectType defaults to ObjectType.Folder, so a caller asking about any other kind of
        /// object must pass the type explicitly; otherwise objectId is sent paired with Folder.
        /// </summary>
        GetPermissionResponse GetPermission(int projectID, int objectId, ObjectType objectType = ObjectType.Folder);

        GetShareLinkResponse GetShareLink(IEnumerable<Document> projectDocuments);

        /// <summary>
        /// folderID, pageNo and pageSize are nullable, so null and 0 are distinct values. PWUserID
        /// is also nullable but defaults to 0, so omitting it sends 0, while passing null sends
        /// null. SortOrder is a string defaulting to "0", and start defaults to "", not null.
        /// </summary>
        GetFolderListResponse GetFolderList(int projectID, int? folderID, int? pageNo, int? pageSize, int? PWUserID=0, int RENTANOProjectUserID=0,string SortBy="OrdinalNumber",string SortOrder="0",int isFrompublish=0, string start="");

        /// <summary>
        /// fileNameContains defaults to null here, while filters on members such as
        /// GetSharedProjectItems default to "". A caller that omits the filter therefore sends null
        /// to one member and an empty string to the other.
        /// </summary>
        GetDocumentListResponse GetDocumentList(int projectID, int? folderID, int? pageNo, int? pageSize, string fileNameContains = null);

        GetFolderListResponse GetSharedFolderList(int projectID, int? folderID, int? pageNo, int? pageSize);


        /// <summary>
        /// Unlike GetFolderList, SortBy and SortOrder default to empty strings rather than
        /// "OrdinalNumber" and "0". isPublished defaults to 1, so unpublished documents are only
        /// asked for when the caller passes another value.
        /// </summary>
        GetDocumentListResponse GetDocumentListForPrintOrder(int projectID, int? folderID, int? documentID, int? pageNo, int? pageSize, string fileNameContains = null, string strConditions = null, int isPublished=1, string SortBy="", string SortOrder="");


        /// <summary>
        /// documentID is a string here, while GetProjectDocumentRevisions takes projectdocumentID
        /// as an int. A caller holding an int id must convert it to text for this member.
        /// </summary>
        GetDocumentRevisionListResponse GetDocumentRevisionList(int projectID, string documentID);

        /// <summary>
        /// orderBy is required and comes before paging, unlike GetSharedProjectItems, where orderBy
        /// is optional and comes after fileNameContains. Positional calls cannot be moved between
        /// the two unchanged.
        /// </summary>
        GetSharedProjectItemsResponse GetLatestSharedSetItmes(int pinProjectID, int parentFolderID, int orderBy, int? pageNo, int? pageSize, string nameContains = "", string SortBy = "", string SortOrder = "0", bool forShareUser = false);


        ShareUserDetails GetShareFolderSenderRecipientDetails(string Email, string strConditions, int id, int actionType);
        RenameFolderResponse RenameFolder(Folder folder);
        /// <summary>
        /// Every parameter after pageSize is optional. A caller that only names isOwner still sends
        /// fileNameContains "", orderBy 1, isPublished 1, SortBy "", SortOrder "0" and UserId 0.
        /// </summary>
        GetSharedProjectItemsResponse GetSharedProjectItems(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize, string fileNameContains = "", int orderBy = 1, int? isPublished = 1, string SortBy = "", string SortOrder = "0",  int UserId = 0 , bool isOwner = false);

        GetProjectPhotoItemResponse GetSharedAlbumImageDetails(int pinProjectId, int parentAlbumId, int? pageNo, int? pageSize);


        GetDownloadURLResponse GetDownloadURL(int projectDocumentID);

        ShareLinkFileResponse ShareAllPhotoLink(SelectionParam param);

        /// <summary>
        /// Takes the whole Document rather than an id, while GetDownloadURL above takes only
        /// projectDocumentID.
        /// </summary>
        GetUploadResponseUrl GetUploadURL(Document document);

        ZipEntity GetPhotosZipStatusMultiFile(SelectionParam param);
        GetProjectDetailsResponse GetProjectDetails(int projectID);

        /// <summary>
        /// SortBy defaults to "CreateDate" here, where the document and folder listings default to
        /// "OrdinalNumber".
        /// </summary>
        ExportProjectResponse ExportPhotos(int pinProjectId, int folderID, string SortBy = "CreateDate", string SortOrder = "0");

        GetProjectDetailsResponse GetShareProjectDetails(int projectID);

        /// <summary>
        /// GetProjectList, GetProjectListJson and GetProjectListJsonOpt share their first seventeen
        /// parameters in name, order and default, from pageNo through SortOrder. The eighteenth,
        /// IsForNewPublishWorkflow, defaults to 1 here but to 0 in the other two. Switching a call
        /// between them without naming that argument changes the value sent. Other defaults: module
        /// PCModule.RENTANO, favorite -1, RENTANOFileViewType 1, SortBy "ProjectNumber".
        /// </summary>
        GetProjectListResponse GetProjectList(int? pageNo, int? pageSize, bool isCabinet, bool isArchived, string projectNameContains = null, bool getItemsCount = false, int orderBy = 0, int? accountid = null, PCModule module = PCModule.RENTANO, bool? IsPublic = null, int favorite=-1, int? userLicenseType=null, bool IsGuest=false, string lastLoginDate="",int RENTANOFileViewType=1, string SortBy="ProjectNumber",string SortOrder="0",int IsForNewPublishWorkflow=1);
        GetProjectListJsonResponse GetProjectListJson(int? pageNo, int? pageSize, bool isCabinet, bool isArchived, string projectNameContains = null, bool getItemsCount = false, int orderBy = 0, int? accountid = null, PCModule module = PCModule.RENTANO, bool? IsPublic = null, int favorite = -1, int? userLicenseType = null, bool IsGuest = false, string lastLoginDate = "",int RENTANOFileViewType=1, string SortBy = "ProjectNumber", string SortOrder = "0", int IsForNewPublishWorkflow=0);

        /// <summary>
        /// Adds a nineteenth parameter, isOptcall, defaulting to 1. A positional call written for
        /// GetProjectListJson compiles against this member unchanged and also sends isOptcall = 1.
        /// </summary>
        GetProjectListOptJsonResponse GetProjectListJsonOpt(int? pageNo, int? pageSize, bool isCabinet, bool isArchived, string projectNameContains = null, bool getItemsCount = false, int orderBy = 0, int? accountid = null, PCModule module = PCModule.RENTANO, bool? IsPublic = null, int favorite = -1, int? userLicenseType = null, bool IsGuest = false, string lastLoginDate = "",int RENTANOFileViewType=1, string SortBy = "ProjectNumber", string SortOrder = "0", int IsForNewPublishWorkflow=0, int isOptcall=1);

        /// <summary>
        /// isPublished defaults to -1 here, to 1 in GetProjectItemsSorted and to 0 in
        /// GetProjectWiseDocumentList. Omitting it sends a different value depending on which
        /// listing member is called.
        /// </summary>
        GetProjectItemsResponse GetProjectItemsForFolderLinksearch(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize, string fileNameContains = "", int orderBy = 1, int? PWUserId = 0, int? isPublished = -1, string SortBy = "OrdinalNumber", string SortOrder = "0", int shareMode=0, string absolutePath="", int isLastDoc=0);

        /// <summary>
        /// recursive is a nullable int defaulting to 0, while PWUserID is a plain int defaulting to
        /// 0, so only recursive can be passed as null.
        /// </summary>
        GetProjectItemsResponse GetProjectItems(int projectID, int? folderID, int? pageNo, int? pageSize, int? recursive = 0, string nameContains = null,int PWUserID=0);

        /// <summary>
        /// fileNameContains and orderBy have no defaults, so every call must supply them before the
        /// optional tail. GetProjectItemsSortedForSubmittal has exactly this parameter list and
        /// these defaults, so a call can be moved between the two unchanged.
        /// </summary>
        GetProjectItemsResponse GetProjectItemsSorted(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize, string fileNameContains, int orderBy, int? PWUserId = 0, int? isPublished = 1, string SortBy = "OrdinalNumber", string SortOrder = "0", int shareMode=0, bool isHyperlinkReq = false);

        GetProjectItemsResponse GetProjectItemsSortedForSubmittal(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize, string fileNameContains, int orderBy, int? PWUserId = 0, int? isPublished = 1, string SortBy = "OrdinalNumber", string SortOrder = "0", int shareMode = 0, bool isHyperlinkReq = false);

     

        /// <summary>
        /// GetLatestSetItmesForSubmittal repeats this parameter list and these defaults exactly.
        /// Here the flag is spelt IsHyperlinkReq, so a named argument must use that capitalisation;
        /// C# parameter names are case-sensitive.
        /// </summary>
        GetProjectItemsResponse GetLatestSetItmes(int pinProjectID, int parentFolderID, int orderBy, int? pageNo, int? pageSize, string nameContains = "", string SortBy = "OrdinalNumber", string SortOrder = "0", bool IsHyperlinkReq = false);

        GetProjectItemsResponse GetLatestSetItmesForSubmittal(int pinProjectID, int parentFolderID, int orderBy, int? pageNo, int? pageSize, string nameContains = "", string SortBy = "OrdinalNumber", string SortOrder = "0", bool IsHyperlinkReq = false);

        /// <summary>
        /// pinProjectId is a string in this member only; the count members below take no project
        /// id, except GetPendingItemsCountForHeader, which takes an int.
        /// </summary>
        GetTMPDocumentUploadSessionListResponse GetPendingItmes(int AccountID, PublishOptions publishOption, int? pageNo, int? pageSize, int sessionID, int userID, string pinProjectId);

        GetTMPDocumentUploadSessionResponse GetPendingItemsCount(int accountID, PublishOptions publishOption, int sessionID, int userID);

        /// <summary>
        /// Same leading arguments as GetPendingItemsCount, plus PINProjectID defaulting to 0.
        /// Existing positional calls to the former compile here unchanged.
        /// </summary>
        GetTMPDocumentUploadSessionResponse GetPendingItemsCountForHeader(int accountID, PublishOptions publishOption, int sessionID, int userID, int PINProjectID=0);

        /// <summary>
        /// userID comes first here, but last in GetPendingItemsCount. All of these ids are ints, so
        /// the compiler will not flag arguments passed in the wrong order.
        /// </summary>
        GetTMPDocumentUploadSessionListResponse GetInProcessSessions(int userID, int accountID, int rentanoSessionID, int? pageNo, int? pageSize);

        GetTMPDocumentUploadSessionResponse GetInProcessSessionCount(int userId, int accountID, int rentanoSessionID);

        /// <summary>
        /// GetFolderDetailsShareFilesFolders takes the same four parameters with the same defaults:
        /// ServerToken "" and forShareUser false.
        /// </summary>
        GetFolderDetailsResponse GetFolderDetails(int pinProjectID, int folderID, string ServerToken = "",bool forShareUser = false);

        GetFolderDetailsResponse GetFolderDetailsShareFilesFolders(int pinProjectID, int folderID, string ServerToken = "", bool forShareUser = false);

        /// <summary>
        /// Each flag after projectID is optional: hierarchyDeleteEnabled false, deleteFrom 0 and
        /// isGuestProject false. A plain call sends all three defaults.
        /// </summary>
        RemoveFolderResponse RemoveFolder(int folderID, int projectID, bool hierarchyDeleteEnabled = false, int deleteFrom = 0, bool isGuestProject =false);
        /// <summary>
        /// Because ErrMsg is an out parameter, every implementation must assign it before returning
        /// normally. The caller's variable need not be initialised before the call. fileSize is
        /// passed as a string, not a number.
        /// </summary>
        RemoveDocumentResponse RemoveDocument(int folderID, int documentID, string fileSize, int projectID, out string ErrMsg);

        RenameDocumentResponse RenameDocument(int folderID, int documentID, int projectID, string documentname);

        bool ValidateUserForUploadFile(int pinProjectId, int userId);
        UploadStatusInfo GetUploadStatus();

        GetAccountSettingsResponse GetAccountSettings(int extensionKey);
        /// <summary>
        /// hierarchial is a bool and isFromFilePublishing an int flag, both off by default. Folder
        /// is the only required input.
        /// </summary>
        CreateFolderResponse CreateFolder(Folder folder, bool hierarchial = false, int isFromFilePublishing=0);

        /// <summary>
        /// DownloadUrl defaults to "" and isPhotosFolder to 0. _fileRequestType is required and
        /// sits between the zip id and those optional values.
        /// </summary>
        ZipEntity GetAlbumZipStatusById(int ObjectZipId, int _fileRequestType, string DownloadUrl = "", int isPhotosFolder=0);

        /// <summary>
        /// Returns the same GetContactListResponse type as GetContactList but lacks its mode, sort
        /// and project parameters. start and CompanyName default to "" in both members.
        /// </summary>
        GetContactListResponse GetContactsCount(int? pageNo, int? pageSize, string start = "", string CompanyName = "");

        GetContactListResponse GetContactList(int mode, int? pageNo, int? pageSize, string start = "", string CompanyName = "", string SortBy="",string SortOrder="0", int pinProjectID=0, bool IsCompanyNameEmpty=false);

        GetContactResponse GetContact(int contactid);
        GetContactResponse GetContactByEmail(string email);

        GetCompanyListResponse GetCompanyList(int? pageNo, int? pageSize, string start = "");
       
        /// <summary>
        /// Takes both an explicit contact list and a SelectionParam. The caller supplies the two
        /// together; the signature does not make either one optional.
        /// </summary>
        DeleteContactResponse DeleteContact(IEnumerable<ContactDetails> Contactlist, SelectionParam selectionParam);

        /// <summary>
        /// pwAccountId is a string here, though most members take account ids as ints. SortOrder is
        /// an int and SortBy a string, and neither has a default.
        /// </summary>
        GetAccountBillingResponse GetAccountBillingInfo(string pwAccountId,int billingMonth, string searchText, int? pageNo, int? pageSize, int SortOrder,string SortBy);

        PreviousBillingOption GetPrevBillingOptionIfExists(string email, int rentanoProjectUserId, int isproject,int isUserRoleChanged, int pinProjectId);

        /// <summary>
        /// GetPreparedEmailListAsync takes the same four arguments, including fldkey defaulting to
        /// 0, but returns RENTANOProjectGuestUserReturnObject directly rather than a Task. It
        /// cannot be awaited, and from the caller's side it is called like any other member.
        /// </summary>
        IEnumerable< RENTANOProjectGuestUser> GetPreparedEmailList(string emailList, int PWAccountID, int PINProjectID, int fldkey = 0);
        RENTANOProjectGuestUserReturnObject GetPreparedEmailListAsync(string emailList, int PWAccountID, int PINProjectID, int fldkey = 0);
        
        /// <summary>
        /// GetSharedProjectFolderProcessLogStatus takes the same pinProjectId and impExpObjId pair
        /// but returns RENTANOProjectGuestUserEmailInfoReturnObject instead.
        /// </summary>
        RENTANOProjectGuestUserReturnObject GetShareProcessLogStatusData(int pinProjectId, int impExpObjId);

        RENTANOProjectGuestUserEmailInfoReturnObject GetSharedProjectFolderProcessLogStatus(int pinProjectId, int impExpObjId);

        UserPreferenceResponse GetUserPreferenceByUserId(int UserId);
        UserPreferenceSaveResponse SaveUserPreference(UserPreferenceOption ObjPerference);


        CreateUpdateContactResponse CreateUpdateContact(ContactDetails ContactDetails,int GroupId=-1, bool IsUser = false, bool IsMyProfile = false,int isFirstTime = 0);
        /// <summary>
        /// Besides the selected contacts, this takes the unselected ones, TotalSelectedCount,
        /// isAllSelected, SearchText and TotalRecordCount. Its last five parameters match the
        /// optional tail of CreateUpdateContact in name, order and default.
        /// </summary>
        CreateUpdateContactResponse CreateUpdateContactList(IEnumerable<ContactDetails> lstContactDetails, IEnumerable<ContactDetails> lstUnselectedContactDetails, int TotalSelectedCount, bool isAllSelected = false, string SearchText = "", int TotalRecordCount = 0, int GroupId=-1, bool IsUser = false, bool IsMyProfile = false, int isFirstTime = 0);
        
        
        
        
        /// <summary>
        /// offset and length are nullable longs, so either can be left as null. Progress is
        /// reported through the caller's Action&lt;DownloadedFileInfo&gt;, and since the member
        /// returns void, that callback is what the caller gets back from this signature.
        /// </summary>
        void DownloadFile(string downloadURL, string downloadFolder, long? offset, long? length, Action<DownloadedFileInfo> progress);
        /// <summary>
        /// maxFile defaults to 5 and retryCount to 3. The input and result are both sequences of
        /// UploadFile.
        /// </summary>
        IEnumerable<UploadFile> UploadFiles(IEnumerable<UploadFile> files, int maxFile = 5, int retryCount = 3);
        CreateRENTANOAccountResponse CreateAccount(UserInfo userInfo, int appId);
        /// <summary>
        /// isScalable is a string defaulting to "false", not a bool. A caller must pass text, for
        /// example "true", rather than a boolean literal.
        /// </summary>
        GetUserDetailsResponse CreateGuestUserAccount(UserInfo userDetails, int appId, RENTANOProjectGuestUserDetials objRENTANOProjectGuestUserDetials, string isScalable = "false");
        /// <summary>
        /// countryId defaults to -1, while start defaults to "" and startwith to 0.
        /// </summary>
        GetLocationsResponse GetLocations(int action, int PWAccountId, int countryId = -1, string start = "", int startwith = 0);
        int ClientTimeZone(string Email, int UserAccountid);
        /// <summary>
        /// start and companyName are required here, though GetContactList defaults its matching
        /// filters to "". SortBy and SortOrder default to "" and "0".
        /// </summary>
        ExportContactResponse ExportContact(IEnumerable<ContactDetails> ContactDetails,int? pageNo, int? pageSize, string start, string companyName, string SortBy = "", string SortOrder = "0");
        CommonResponse ShareContact(IEnumerable<ContactDetails> ContactDetails);
        GetEmailListResponse GetEmailList();
        GetGroupContactResponse GetGroupContactList(string start,int startwith, int? pageNo, int? pageSize);
        /// <summary>
        /// GetGroupContactCount takes the same start and startwith filter as GetGroupContactList
        /// but no paging, and returns a bare int.
        /// </summary>
        int GetGroupContactCount(string start, int startwith);
        GetProjectCountResponse GetProjectCount(int accountId);
        GetGroupResponse GetGroupByName(int pWAccountID, string groupName);

        /// <summary>
        /// parentFolderId is nullable here, unlike most listings, which take it as a plain int.
        /// isPublished defaults to 0 and SortBy to "Name".
        /// </summary>
        GetProjectItemsResponse GetProjectWiseDocumentList(int pinProjectId, int? parentFolderId, int? pageNo, int? pageSize, string fileNameContains = "", int orderBy = 1, int? isPublished = 0, string SortBy = "Name", string SortOrder = "0", int rentanoProjectUserId = 0);

        /// <summary>
        /// isPublished is required here, while rentanoProjectUserId defaults to 0 as in
        /// GetProjectWiseDocumentList.
        /// </summary>
        int GetUnpublishedDocsCount(int pinProjectId, int parentFolderId, int isPublished, int rentanoProjectUserId = 0);
        string GetUploadPresingedURL(UserFeedback feedback);
        UserFeedback UpdateAttachmentFeedback(UserFeedback feedback);
        /// <summary>
        /// CreateUpdateProject and DeleteProject both take a ProjectInfo and return
        /// GetProjectDetailsResponse. Which operation runs is chosen by the member called, not by a
        /// flag. AddRemoveFavoriteProject takes isFavorite as an int, not a bool.
        /// </summary>
        GetProjectDetailsResponse CreateUpdateProject(ProjectInfo projectInfo);
        GetProjectDetailsResponse DeleteProject(ProjectInfo projectInfo);
        GetProjectDetailsResponse AddRemoveFavoriteProject(int pinProjectId, int isFavorite);

        ExportProjectResponse ExportProject(ProjectType _projectType, string SortBy = "ProjectNumber", string SortOrder = "0");

        /// <summary>
        /// context is an IDictionary&lt;string, string&gt; passed alongside the criteria object.
        /// IsReport defaults to 0.
        /// </summary>
        ExportProjectResponse SearchResultExport(SearchCriteria objSearchCriteria, System.Collections.Generic.IDictionary<string, string> context, int IsReport=0);

        

        UserProjects GetUserProjects();
        /// <summary>
        /// Overloads differ only by serverToken: the parameterless form is picked whenever no
        /// argument is given.
        /// </summary>
        UserProjects GetUserProjects(string serverToken);

        /// <summary>
        /// Overloads: a call with a single RENTANOShareLink binds here, and a call starting with an
        /// int binds to the seven-parameter form. The latter defaults pWContactId and expiryDate to
        /// null and isExpired to false.
        /// </summary>
        GetRENTANOProjectGuestUserResponse CreateGuestProject(RENTANOShareLink projectShareDetails);

        RENTANOProjectGuestUserEmailInfoReturnObject CreateGuestProjectOrFolderNew(IEnumerable<RENTANOShareLink> lstProjectShareDetails, int PINProjectID, int folderId=0);

        GetRENTANOProjectGuestUserResponse CreateGuestProject(int pinProjectId, string emailId, string objectLinkKey, string objectLink, int? pWContactId = null, DateTime? expiryDate = null, bool isExpired = false);

        /// <summary>
        /// GetSharedProjectsHistory has exactly this parameter list and these defaults, so the same
        /// arguments work for both. Only the return type differs: ExportProjectResponse here,
        /// GetRENTANOProjectGuestUserResponse there. SortOrder is a nullable int.
        /// </summary>
        ExportProjectResponse ExportSharedHistoryList(int projectID, int accountID, string searchText, int? pageNo, int? pageSize, int? SortOrder, string SortBy = "CreateDate", int folderId = 0, int RENTANOUserID = 0, string Email = "", int isContact = 0,int isForSharedProject=0);

        GetRENTANOProjectGuestUserResponse GetSharedProjectsHistory(int projectID, int accountID, string searchText, int? pageNo, int? pageSize, int? SortOrder, string SortBy = "CreateDate", int folderId = 0, int RENTANOUserID = 0, string Email = "", int isContact = 0, int isForSharedProject = 0);

        GetRENTANOProjectGuestUserResponse UpdateProjectGuestUserExpiryDate(RENTANOProjectGuestUser objUser);

        GetRENTANOProjectGuestUserResponse UpdateProjectGuestUser(RENTANOProjectGuestUser objUser, int mode);

        int GetBillableGuestProjectCount();
        GetRENTANOProjectGuestUserResponse GetBillableGuestUserList(string searchText, int? pageNo, int? pageSize, int? SortOrder,string SortBy="CreateDate");
        /// <summary>
        /// Both overloads begin with two ints. A two-argument call binds to the (SessionID, Status)
        /// form, and adding a PublishOptions third argument switches to the (ProjectID, FileStatus,
        /// userOption) form, so the first argument's meaning changes with the arity.
        /// </summary>
        GetTMPDocumentUploadListResponse GetPreProcessFileList(int SessionID, int Status);
        GetTMPDocumentUploadListResponse GetPreProcessFileList(int ProjectID, int FileStatus, PublishOptions userOption);

        GetTMPDocumentListResponse CreatePublishingFiles(int SessionID, int FileStatus);

        /// <summary>
        /// stRow and enRow default to 0, as does ParentObjectID, so a three-argument call leaves
        /// the row range at 0 and 0.
        /// </summary>
        GetTMPDocumentListResponse GetPublishingFileList(int SessionID, int Status, int ParentObjectID = 0, int stRow = 0, int enRow = 0);

        IEnumerable<TMPProjectDocumentUploadSession> ValidateBackendProcessAgainstSession(int SessionID, int FileStatus, bool ModuleType);

        /// <summary>
        /// actType defaults to ActivityTypeEnum.WebApp here and in ActivityExport.
        /// GetActivitySummary takes the same project, filter, condition and user arguments but no
        /// actType.
        /// </summary>
        GetProjectActivityListResponse GetProjectActivity(int pinProjectId, int activityFilter, string condition, int order, int? pageNo, int? pageSize, int userID, ActivityTypeEnum actType = ActivityTypeEnum.WebApp);

        GetProjectActivityListResponse GetActivitiesByGroupId(int pinProjectId, int activityGroupId, int? pageNo, int? pageSize);

        GetActivitySummaryListResponse GetActivitySummary(int pinProjectId, int activityFilter, string condition, int userID);

        /// <summary>
        /// ShareLinkFile takes the identical five parameters and differs only in returning
        /// ShareLinkFileResponse. SharePhotoLink and SharePhotoLinkNew follow the same shape, with
        /// pinProjectId in the last place instead of folderId.
        /// </summary>
        ShareLinkResponse ShareLink(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int folderId);

        ShareLinkFileResponse ShareLinkFile(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int folderId);

        ShareLinkResponse GetShareLinkStatus(int LogId);

        ShareAllLinkResponse CreateShareAllLink(SelectionParam param);

        SendLinkObjectResponse GetShareAllLinkStatus(int LogId);

        /// <summary>
        /// UpdateShareLinkNew repeats these six parameters and defaults exactly, LinkGroupID 0 and
        /// isShareHistryPageRequest 0, and returns ShareLinkFileResponse instead.
        /// </summary>
        ShareLinkResponse UpdateShareLink(IEnumerable<ObjectLink> sharelinks, int autoUpdate, int enableViewer, int notifydownload,int LinkGroupID=0, int isShareHistryPageRequest=0);

        ShareLinkFileResponse UpdateShareLinkNew(IEnumerable<ObjectLink> sharelinks, int autoUpdate, int enableViewer, int notifydownload, int LinkGroupID = 0, int isShareHistryPageRequest = 0);

        ObjectLink GetObjectLinkByLinkGroupID(int objectLinkGroupID, string condition);

        Document GetProjectDocumentByID(int projectDocumentId);

        Document GetProjectDocumentByDocumentName(int projectID, string documentName, bool getFileName, int documentID);

        StorageEntity GetStorageInfoByID(int storageID, int PWAccountID);

        SharedHistoryResponse SharedHistory(IEnumerable<ObjectSharedHistory> sharehistory, int autoUpdate, int DefaultBillingOption);

        /// <summary>
        /// isfolder is an int rather than a bool.
        /// </summary>
        GetMoveProjectItemResponse MoveProjectItem(int projectItemid, int targetFolderId, int isfolder);

        /// <summary>
        /// newdocList is passed by ref, so the implementation can replace the caller's sequence
        /// reference. The caller must pass an assigned variable, not an expression. syncDocs,
        /// CreateBy and ServerToken default to false, 0 and "".
        /// </summary>
        GetDocumentListResponse CreateDocument(ref IEnumerable<Document> newdocList, int ProjectID, int FolderID, bool syncDocs = false, int CreateBy = 0, string ServerToken = "");

        GetProjectItemsResponse GetProjectDocuments(int projectID, int? pageNo, int? pageSize);
        /// <summary>
        /// GetUserDetailsByID takes a nullable id and returns GetUserInfoResponse.
        /// GetUserDetailsByIDForProfile requires a plain int and returns GetUserDetailsResponse, so
        /// the two are not interchangeable.
        /// </summary>
        GetUserInfoResponse GetUserDetailsByID(int? PWUserId);
        GetUserDetailsResponse GetUserDetailsByIDForProfile(int PWUserId);

        CommonResponse RemoveUser(int PWContactID);

        /// <summary>
        /// PWUserID and PWContactID default to -1, not 0, and strContitions defaults to "".
        /// </summary>
        GetUserInfoResponse GetUsersByEmailID(string email,int PWUserID=-1, int PWContactID =-1,string strContitions="");

        CommonResponse CreateUpdateProjectItemShareRecipent(ProjectItemShare itemShare);


        CommonResponse DeleteShareFolder(int ProjectItemShareRecipientID, int status);


        /// <summary>
        /// expiryDate is passed as a string here, while other members take DateTime or DateTime?.
        /// Both status and actionType are required ints.
        /// </summary>
        CommonResponse UpdateORDeleteShareFolder(int projectItemShareRecipientID, int sharedByPWUserID, string strCondition, string expiryDate, int status,int actionType);


        GetRENTANOObjectLinkRecipientResponse CreateFolderLink(Entities.RENTANOFolderLinkDetails details);

        GetRENTANOObjectLinkListResponse GetSentLinkFileFolderByObjectLinkID(IEnumerable<RENTANOObjectLink> rentaNoObjectLink, int activityType);

        GetRENTANOObjectLinkRecipientResponse GetRecipientListByLinkGroupID(int linkGroupID);

        bool ValidateDuplicateDocumentName(int ProjectID, string documentName, string RevisionName);

        GetDocumentMarkupDetailsResponse CreateUpdateDocumentMarkup(DocumentMarkup markupInfo);

        /// <summary>
        /// This is the widest markup listing: besides the shared arguments it adds markupType
        /// (default 1), isPredefined, hasHyperlink and folderType. GetMarkupListHasHyperlink and
        /// GetAllUserDefinedHypMarkUpXML stop after orderBy, and GetAllMarkUpWithoutHyperlink adds
        /// a List&lt;int&gt; of markup ids right after documentRevisionId.
        /// </summary>
        GetDocumentMarkupListResponse GetDocumentMarkupList(int projectID, int documentRevisionId, int? pageNo, int? pageSize, int markupPageNo, int orderBy = 0, int markupType= 1, bool isPredefined = false, bool hasHyperlink = false, int folderType=0);

        GetDocumentMarkupListResponse GetMarkupListHasHyperlink(int projectID, int documentRevisionId, int? pageNo, int? pageSize, int markupPageNo, int orderBy = 0);
        
        GetDocumentMarkupDetailsResponse DeleteDocumentMarkup(int pinProjectId, int markupId, bool isDelete);

        /// <summary>
        /// isNewViewer defaults to false, as does requiredNewViewerData on the revision-detail
        /// members.
        /// </summary>
        GetDocumentMarkupDetailsResponse GetDocumentMarkup(int documentMarkupId, int pinProjectID, int documentRevisionId, bool isNewViewer = false);

        GetDocumentListResponse GetSpecificValueForDocument(int docRevId, string field);

        GetPageRotationInfoResponse GetPageRotationAndVCStatus(int docRevId, int pinProjectId, int pageNo);

        GetDocumentListResponse GetDocumentByNameAndPath(int pinProjectID, string docNameForIndex, string docNameForDonotIndex, string absolutePath);

        GetDocumentResponse GetMarkUpDetails(int docRevID);

        bool PublishMarkup(int pinProjectId, int markupId);

        bool UpdateAutoHyperLinkData(string tokenKey, int projectID, int documentRevisionId, int projectDocumentId, string fileUID, string data);

        Document GetProjectDocumentRevisionAttributesByRevID(int projectID, int revisionID);

        /// <summary>
        /// Returns a GetDocumentResponse rather than a bool, unlike IsRevisionNameExist just below,
        /// so a caller must inspect the response to learn the outcome.
        /// </summary>
        GetDocumentResponse IsDocumentExist(int projectID, string documentName, DateTime revisionDate);

        bool IsRevisionNameExist(int projectID, int projectDocumentID, string revisionName, int docRevisionID);

        bool EditDocumentAttributes(Document doc, string tokenKey = "");

        GetDocumentConvertedCountResponse ProjectDocumentConvertedCount(int projectID, int folderID, int convertedFileType, int isPublished = 1, bool forShareUser = false);

        /// <summary>
        /// objSelectioParam defaults to null, so a caller can pass only the document list and
        /// project.
        /// </summary>
        RemoveDocsRENTANOResponse RemoveDocsRENTANO(IEnumerable<Document> docList, int pinProjectId, SelectionParam objSelectioParam = null);

        void EnqueueForSolr(SolrQueue objSolrQueue);
        
        /// <summary>
        /// pageNo and pageSize are plain ints here, not nullable, so a caller must always pass
        /// concrete paging values. GetAllSharedActivityAndUsers below follows the same rule.
        /// </summary>
        GetProjectFolderSharedResponse GetProjectFolderShared(int PWUserId, string strConditions, string strPWContactID, int pageNo, int pageSize, string sortFields, int actionType, int orderBy);

        GetCollaborativeShareUserResponse GetAllSharedActivityAndUsers(int pinProjectId, string strConditions, int pageNo, int pageSize, string sortFields, int actionType,int orderBy);

        GetFolderItemShareResponse GetShareFolderRecipientDetails(string strConditions, string Email);
        GetFolderItemShareResponse GetShareFolderRecipientDetailsPID(string strConditions, string Email, int PINProjectID);

        ExportProjectResponse ExportDocuments(int projectID, int folderID,int includeUnpublished=0, string SortBy="OrdinalNumber",string SortOrder="0");

        GetDocumentRevisionListResponse GetProjectDocumentRevisions(int projectID, int projectdocumentID, int? pageNo, int? pageSize, bool fromPublishReview = false);

        GetTMPDocumentUploadListResponse UpdateIsSkipedAfterPublishManually(int SessionID, int IsSkiped);

        /// <summary>
        /// Everything after SessionID and UserChoice is optional. notificationStatus is a string
        /// defaulting to "1", syncFile a bool, and isSkipPublishAutoOCR an int defaulting to 0.
        /// </summary>
        GetTMPDocumentUploadListResponse UpdateUserInputBeforePublish(int SessionID, string UserChoice, int UpdateComplete = 0, string docList = "", bool syncFile = false, string strVal = "", string strVal2 = "", string notificationStatus = "1", string ServerToken="",string copyToAll="", string SessionName = "", int isSkipPublishAutoOCR = 0);

        /// <summary>
        /// Overloaded by the form that adds a pinprojectid int. GetProjectDocumentRevisionDetail(5)
        /// and (5, true) bind here, while (5, 7) binds to the other form, since an int does not
        /// convert to bool.
        /// </summary>
        GetDocumentResponse GetProjectDocumentRevisionDetail(int documentRevisionId, bool requiredNewViewerData = false);

        GetDocumentRevisionListResponse GetProjectDocumentRevisionDate(string revName, int PinProjectID);

        GetDisiplineResponse GetDisiplineNameByShName(string snName, int PinProjectID);

        GetDisiplineResponse GetDisiplinewithObjectCount(int PinProjectID);

        bool StoreUserInputForPublish(IEnumerable<TMPProjectDocument> idocList);

        /// <summary>
        /// orddocList is passed by ref, so the caller's sequence may be replaced. SaveOrdinal and
        /// CheckConcurrencyForOrdinals take the same ProjectID, UserID and sessionID in the same
        /// order, each with a DateTime as well.
        /// </summary>
        bool UpdateOrdinal( ref IEnumerable<DocumentOrdinalItem> orddocList, int ProjectID, int UserID, int sessionID, int BatchNum);

        bool SaveOrdinal(int ProjectID, int UserID, int sessionID, int NewOrdinalNum, int TotalDocsToChange, int NextOrdinal, DateTime dtSaveDateTime);

        string CheckConcurrencyForOrdinals(int ProjectID, int UserID, int sessionID, DateTime dtLoadDateTime );

        GetFolderDetailsResponse GetFolderDetail(int PinProjectId, int folderID, bool forShareUser = false);

        GetFolderDetailsResponse GetFolderInfoByFolderPath(int pinProjectId, string absolutePath, string folderName, bool forShareUser = false);

        GetFolderDetailsResponse GetrootlevelfolderInfoByFolderName(int pinProjectId, string folderName);

        int GetLatestCount(int projectFolderID, int projectID);

        int GetPhotosPerAlbumCount(int pinProjectId, int albumID = 0);

        int GetPhotoCountOfOthers(int pinProjectID, int albumID);

        GetDocumentResponse AnyProjectSheet(int projectID);

        /// <summary>
        /// Returns a plain string, so any result or status comes back as text rather than a typed
        /// response.
        /// </summary>
        string ProjectFolderFlag(int projectFolderID, int projectID, int Key);

        GetFolderDetailsResponse GetProjectFolderDeleteDetailsprojectID(int projectID,int projectFolderID, string strCondition, int actionType);

        string PopRENTANOSessionProject(int sessionID, int userID);

        GetUserSearchCriteriaResponse SaveSearchCriteria(UserSearchCriteria objSearchCriteria);
        GetUserSearchCriteriaResponse GetUserSearchCriteria();

        GetUserSearchCriteriaResponse GetSearchCriteriaById(int SessionID);

        /// <summary>
        /// ObjectColl is typed object and defaults to null, so any value can be passed without a
        /// compile-time check. ServerToken defaults to "".
        /// </summary>
        CommonResponse LogActivity(int objectId, int activityType, int loggedInUserId, string action, object ObjectColl = null, string ServerToken = "");

        /// <summary>
        /// totalRecordCount is passed by ref, so the caller must initialise it first, and the
        /// implementation can write a new count into it.
        /// </summary>
        GetDocumentListResponse GetDocumentOrdinalList(int projectID, int? pageNo, int? pageSize, ref int totalRecordCount);

        /// <summary>
        /// UserID and Userid are distinct parameters, since C# names are case-sensitive. A named
        /// argument must match the exact casing, and a positional call sets UserID first and Userid
        /// eighth. Userid defaults to 0 and IsSelfOnly to false.
        /// </summary>
        int PublishFile(int UserID, int ProjectID, int FolderID, int ProjectDocumentID, int RevisionID, int publishingOption, string docList, int Userid=0, bool IsSelfOnly=false);

        /// <summary>
        /// PublishFolderBySearch ends with the same publishingOption, hierarchyPublish 0, Userid 0
        /// and IsSelfOnly false, but selects its items through a SelectionParam instead of a
        /// project and folder id.
        /// </summary>
        PublishResponse PublishFolder(int pinProjectId, int projectFolderId, int publishingOption, int hierarchyPublish = 0, int Userid = 0, bool IsSelfOnly = false);

        PublishResponse PublishFolderBySearch(SelectionParam objSelectionParam, int publishingOption, int hierarchyPublish = 0, int Userid = 0, bool IsSelfOnly = false);
        
        /// <summary>
        /// userRoleID is a short, so an int variable needs an explicit cast.
        /// </summary>
        GetUserPermissionListResponse GetUserPermissionList(short userRoleID);

        bool IsAccountReadOnlyVersion(int pwAccountId);
        bool OAuthConnect(int PWUserID, int OAuthSPID, string OAuthEmail, bool Connect);
        bool SetProfileCompleted(bool Complete, int PWUserID, bool fromVerifyLink = false);

        /// <summary>
        /// pinProjectId and SubmittalID default to 0. IsPdf is required here and in the punch and
        /// RFI report members, but defaults to false on GetZipStatusById.
        /// </summary>
        ZipEntity GetSubmittalReportStatusById(int ObjectZipId, bool IsPdf, int pinProjectId = 0,int SubmittalID=0);
        GetUserOAuthMapResponse GetUserOAuthMapData(int userId);

        bool RevertStorageBySession(int SessionID, int PinProjectID);

        //AppNotice
        AppNoticeDetailsResponse CreateAppNotice(AppNotice appNotice);

        /// <summary>
        /// isActive defaults to 1, orderBy to 0 and start to "".
        /// </summary>
        AppNoticeListResponse GetAppNoticeList(int? pageNo, int? pageSize,int isActive=1,int orderBy=0,string start="");

        AppNoticeUserResponseDetailsResponse CreateAppNoticeUserResponse(AppNoticeUserResponse noticeResponse);

        AppNoticeUserResponseDetailsResponse GetNoticeResponseByUserAndNoticeId(int noticeId, int pwUserId);

        /// <summary>
        /// noticeId is a string here, while the other notice members take it as an int.
        /// </summary>
        AppNoticeDetailsResponse DeactivateNotice(string noticeId);

        ExportProjectResponse ActivityExport(int pinProjectId, int activityFilter, string condition, int order, int userID, ActivityTypeEnum actType = ActivityTypeEnum.WebApp);

        AppNoticeUserResponseDetailsResponse UpdateNotificationResponseStatus(int noticeID, int rentanoUserId);

        AppNoticeListResponse GetAppNoticeListByLoggedInUserId(int rentanoUserId,int appType);

        ZipEntity GetZipStatus(ZipEntity objZipEntity);
        ZipEntity GetAlbumZipStatus(ZipEntity objZipEntity);
        ZipEntity GetZipStatusById(int ObjectZipId, bool IsPdf = false);
        ZipEntity GetZipStatusMultiFile(SelectionParam param);

        UpdateZipInfoResponse UpdateZipInfo(ZipEntity zipEntity);

        GetMarkUpXMLFromJSONResponse GetMarkUpXMLfromJSON(DocumentMarkup documentMarkUpInfo);

        int GetDocumentCount(int pinProjectId, string condition);

        GetTMPDocumentUploadListResponse UploadProjectKloudlessFiles(string fileJson, int pinProjectId);

        GetTMPDocumentUploadListResponse GetPreUploadKloudlessStatus(int pinProjectId, int SessionID);
        CreateMergeAnnotationResponse CreateMergeAnnotationRequest(MergeAnnotationEntity objMergeEntity);

        int UpdateKloudlessSessionFailedStatus(int pinProjectId, int SessionID);

        ShareLinkResponse SharePhotoLink(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int pinProjectId);
        ShareLinkFileResponse SharePhotoLinkNew(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int pinProjectId);

        //Punch Management
        GetCreatePunchResponse CreateUpdatePunch(Punch punchInfo);

        GetCreatePunchTitleResponse CreateUpdatePunchTitle(PunchTitle punchTitleInfo);

        GetPunchTitleListResponse GetPunchTitleList(int pinProjectId, int? pageNo, int? pageSize);

        /// <summary>
        /// criteria defaults to 3 and sortOrder is an int. GetPunchListByPId instead defaults
        /// criteria to 0 and takes SortBy and SortOrder as strings defaulting to "".
        /// </summary>
        ExportProjectResponse ExportPunchList(int pinProjectId, int criteria=3,int sortOrder=0, string sortBy="CreateDate");

        Punch GetPunchById(int punchId, int pinProjectId);

        GetPunchListResponse GetPunchListByPId(int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "", int criteria = 0);

        CommonResponse DeletePunchTitle(int punchTitleId, int pinProjectId);

        GetPunchCommentResponse InsertPunchComment(PunchComment punchComment);

        GetPunchTrackResponse GetPunchTrack(int punchId, int pinProjectId);

        CommonResponse UpdatePunchStatus(int punchId, int status, int pinProjectId);

        GetProjectDocumentRevisionsExtRespose GetProjectDocumentRevisionExt(int projectDocRevId, int pinProjectId);
        PhotoAlbumResponse CreateUpdatePhotoAlbum(PhotosAlbum album, bool autoRenameWhileUpdate=false);

        ResponseStatus DeletePhotoAlbum(int pinProjectId, int projectAlbumId);
        ProjectPhotosResponse GetPhotoAlbumItems(int pinProjectId, int albumId, int pwUserID, string sortBy, string sortOrder, string start, int pageNo, int pageSize, int shareMode);

        GetFolderListResponse GetSystemFolderList(int projectID);


        //Public link Accept modal turns on/off
        ShareAcceptModalResponse ShareAcceptModal(int PWAccountID, int PINProjectID, int PolicyType);
        ShareAcceptModalResponse IsAccountSharePolicyEnabled(int PWAccountID, int PINProjectID, int PolicyType);
        /// <summary>
        /// UpdateSentFilePolicyAcceptStatus has the same shape, with LinkGroupID in place of
        /// RENTANOObjectLinkID. All five arguments are ints, so a swap between the two calls still
        /// compiles.
        /// </summary>
        IntResponse UpdateSentFolderPolicyAcceptStatus(int RENTANOPolicyID, int IsPolicyAccepted, int RENTANOObjectLinkID, int LinkRecipientID, int pid);
        IntResponse CreateUpdatePolicy(ShareAcceptModal CreateUpdatePolicyData, int PolicyType, int PolicyEnabled, int CreateBy);
        ShareAcceptModalResponse GetProjectLevelPolicyData(int PINProjectID, int PolicyType);
        IntResponse GetPolicyEnableStatus(int PINProjectID, int PolicyType);
        IntResponse UpdatePolicyVisibleStatus(int PWAccountID, int Pid, int PolicyType, int PolicyEnabled, int ModifyBy);
        IntResponse UpdateSentFilePolicyAcceptStatus(int RENTANOPolicyID, int IsPolicyAccepted, int LinkGroupID, int LinkRecipientID, int pid);
        IntResponse UpdateSharePolicyStatus(int RENTANOProjectUserID, int RENTANOPolicyID, int IsPolicyAccepted);
        IntResponse GetSharePolicyStatus(int RENTANOProjectUserID);
        IntResponse UpdateIsRENTANOWhatNewFeatureAccepted(int PWUserID, int IsRENTANOWhatNewFeatureAccepted);
        IntResponse GetIsRENTANOWhatNewFeatureAccepted(int PWUserID);
        GetMarkUpXMLFromJSONResponse GetHyperlinkMarkUpXML(int pinProjectId, int markupId);
        
        GetDocumentMarkupListResponse GetAllUserDefinedHypMarkUpXML(int projectID, int documentRevisionId, int? pageNo, int? pageSize, int markupPageNo, int orderBy = 0);

        GetDocumentMarkupListResponse GetAllMarkUpWithoutHyperlink(int projectID, int documentRevisionId, List<int> markupIds, int? pageNo, int? pageSize, int markupPageNo, int orderBy = 0);


        /// <summary>
        /// GetOtherRevInfoSingleDoc takes the same arguments minus currentDocIndex, with the same
        /// defaults for IsFromLatestDocuments, sortBy and sortOrder.
        /// </summary>
        OtherRevInfoResponse GetOtherRevInfo(int documentRevId,int projectFolderId,int pinProjectId, int currentDocIndex, bool IsFromLatestDocuments = false, string sortBy="OrdinalNumber",string sortOrder="0");
        OtherRevInfoResponse GetOtherRevInfoSingleDoc(int documentRevId, int projectFolderId, int pinProjectId,bool IsFromLatestDocuments = false, string sortBy="OrdinalNumber",string sortOrder="0");

        GetProjectSettingsListResponse GetSettingsByProjectID(int RENTANOModuleType, int ProjectID);

        CreateRFIResponse CreateRFI(RFIEntity item);
        CreateRFIResponse CreateRFIAsDraft(RFIEntity item);
        UpdateRFIResponse UpdateRFIAsDraft(RFIEntity item);
        UpdateRFIResponse UpdateDraftToRFI(RFIEntity item);
        UpdateRFIResponse ForwardRFI(RFIDetail objRFIDetail);
        UpdateRFIResponse GetRecipientRoll(int userId, int pinProjectId);
        UpdateRFIResponse ReopenRFI(RFIIDpinProjectId objRFIIDpinProjectId);
        UpdateRFIResponse VoidRFI(RFIIDpinProjectId objRFIIDpinProjectId);
        UpdateRFIResponse CloseRFI(RFIIDpinProjectId objRFIIDpinProjectId);
        UpdateRFIResponse RejectRFI(RFIIDpinProjectId objRFIIDpinProjectId);
        UpdateRFIResponse DeleteRFIDraft(RFIIDpinProjectId objRFIIDpinProjectId);
        UpdateRFIResponse CreateRFIAttachment(RFIAttachment objRFIAttachment);
        UpdateRFIResponse CreateRFIAttachmentMultiple(IList<RFIAttachment> ListRFIAttachment);
        UpdateRFIResponse CreateRFIResponseMessage(RFIResponse objRFIResponse);
        UpdateRFIResponse CreateRFIResponseComment(RFIResponse objRFIResponse);
        GetRFIAttachmentListResponse GetRFIAttachmentListByRFIDetailID(int PWAccountID, int PINProjectID, int RFIDetailID);
        GetRFIDisciplineListResponse GetDisciplineListByPINProjectID(int PWAccountID, int PINProjectID);
        GetRFIDisciplineListResponse ValidateDisciplineList(DisciplineValidation objDisciplineValidation);
        GetRFIResponse GetRFIDataByRFIDetailID(int PWAccountID, int pinProjectId, int RFIID, int RFIDetailID);
        GetRFIResponse GetRFIDetailByRFIDetailID(int rfiDetailId, int pid);
        /// <summary>
        /// criteria defaults to 0 here but to 4 in ExportRFIList, which also takes sortOrder as an
        /// int rather than SortBy and SortOrder strings.
        /// </summary>
        GetRFIListResponse GetRFIList(int PWAccountID, int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "",int criteria=0);
        ExportProjectResponse ExportRFIList(int PWAccountID, int pinProjectId, int criteria = 4, int sortOrder = 0);
        ExportPDFProjectResponse ExportToPDF(int PWAccountID, int pinProjectId, int RFIDetailID);
        CommonResponse UpdateProjectRFICount(int RFIId, int pinProjectId, int assigneePwUserId, int ModeOfOperation);
        
        CreateRFISettingResponse CreateRFISetting(RFISetting item);
        UpdateRFIResponse UpdateRFISettingByRFISettingID(RFISetting item);
        GetRFISettingResponse GetRFISettingByPINProjectID(int PWAccountID, int PINProjectID);
        GetRFIHistoryResponse GetRFIHistory(int PWAccountID, int pinProjectId, int RFIID);

        GetRFISettingResponseList GetRFISettingByListPINProjectID(int PWAccountID, int PINProjectID);

        GetRFISettingPWAccountIDAndPCModuleIDResponseList GetRFISettingListByPWAccountIDAndPCModuleID(int PWAccountID, int pinProjectId, int PCModuleID);

        GetUserInfoListResponse GetProjectUsers(int pinProjectId, int? pageNo, int? pageSize, string filter = "");
        GetUserInfoListResponse GetProjectUsersForSearch(int pinProjectId, int? pageNo, int? pageSize, string filter = "");

        /// <summary>
        /// SessionID is a string and fileSize an int here. All eight parameters are required.
        /// </summary>
        GetUnpublishUploadResponse DatabaseOperationForUnpublishFile(int UserId, int PINProjectId, int FolderId, string SessionID, string S3fileName, int fileSize, string FileName, string fileExtension);

        ZipEntity GetPunchReportStatusById(int ObjectZipId, bool IsPdf, int pinProjectId = 0);

        ZipEntity GetRFIReportStatusById(int ObjectZipId, bool IsPdf, int pinProjectId = 0);

        GetPunchReportGenerateResponse GetFilteredPunchReport(SearchCriteria objSearchCriteria, System.Collections.Generic.IDictionary<string,string> context);

        // Payment method
        GetProjectListResponse GetSharePayandAcceptList(int PWUserID);
        GetResourcePricingResponse GetResourcePricing();

        GetAccountCreditCardInfoResponse GetAccountActiveCardInfo();

        GetAccountCreditCardInfoResponse GetCardInfoByReferenceNumber(int PWAccountID, string ReferenceNumber);

        GetAccountBillingResponse GetAccountAdminBillInfo();

        GetEmailsfromGroupsResponse GetAllEmailsinGroups(List<string> groups);

        /// <summary>
        /// Every filter from StartDate to pageSize is nullable, so a caller can leave any of them
        /// as null. ExportProjectSharedHidtoryList takes this exact list and these defaults and
        /// returns ExportProjectResponse instead.
        /// </summary>
        GetProjectSharedHidtoryListResponse ProjectSharedHidtoryList(int pinProjectId, DateTime? StartDate, DateTime? EndDate, int? isShare, int? isSendLink, int? PWAccountIDFrom, int? PWAccountIDTo, int? PWUserIDFrom, int? PWUserIDTo, int? isSharedProject, int? isSharedFolder, int? isSendFile, int? isSendFolder, int? isSendPhoto, int? isSendAlbum, int? pageNo, int? pageSize, int SortOrder=0,string searchText="", string SortBy="CreateDate");

        ExportProjectResponse ExportProjectSharedHidtoryList(int pinProjectId, DateTime? StartDate, DateTime? EndDate, int? isShare, int? isSendLink, int? PWAccountIDFrom, int? PWAccountIDTo, int? PWUserIDFrom, int? PWUserIDTo, int? isSharedProject, int? isSharedFolder, int? isSendFile, int? isSendFolder, int? isSendPhoto, int? isSendAlbum, int? pageNo, int? pageSize, int SortOrder=0, string searchText="",string SortBy = "CreateDate");

        GetPreviousBillingInfo GetPreviousBillingInfo(List<string> Emails);
        decimal GetAccountBillAmount();

        BillingDetails GetAccountBillingDetails();

        // Transmittal
        List<TransmittalEmail> GetTransmittalEmailbyRefId(int referenceID, TransmittalModuleType transModuleType);
        List<TransmittalEmail> GetTransmittalEmailbyLinkGroupID(int LinkGroupID, TransmittalModuleType transModuleType);
        AppUIConfig GetSecuredAppUIConfig();

        GetCyberSourceMerchantInfoResponse GetAccountPaymentKey(int PWAccountID, int CountryID);

        GetCompanytypeListResponse GetCompanytypeList();

        int GetCompanytypeId(string PropertyDesc, int PWAccountID);
        bool SaveLoginTheme(AccountsBrandingThemeRequest themeRequestInfo);

        //Submittal Management
        CreateSubmittalResponse CreateSubmittal(SubmittalCreation item);
        SubmittalWorkflowResponse CreateSubmittalWorkflow(SubmittalWorkflow item);
        /// <summary>
        /// dueDate is a nullable DateTime, so null is allowed and distinct from any date.
        /// </summary>
        bool RollbackSubmittalSubmittedToOpen(int pinProjectID, int submittalId, DateTime? dueDate);
        SubmittalWorkflowResponse GetSubmittalWorkflows(int pinProjectId);
        List<SubmittalWorkflowCreatorApprovers> GetWorkflowCompanies(int workflowId, int PINProjectID, int PWAccountID);
        ValidateSubmittalNumberResponse ValidateSubmittalNumber(SubmittalEntity item);
        SubmittalEntity GetSubmittalBySubmittalId(int pwAccountId, int pinProjectId, int submittalId);
        GetSubmittalApproverListResponse GetSubmittalApproversBySubmittalId(int pinProjectId, int submittalId);
        GetSubmittalHistoryListResponse GetSubmittalHistory(int PWAccountID, int pinProjectId, int SubmittalID, int? pageNo, int? pageSize);
        ExportProjectResponse ExportErroneousSubmittalList(int PWAccountID, int pinProjectId, string ProperFilename, string JsonPath);
        ExportProjectResponse ExportSubmittalList(int PWAccountID, int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "", int criteria = 0, string FilterBy = "", string CustomFilterBy = "");
        /// <summary>
        /// These submittal writes return bare ints, AddComment returns a bool, and none wraps a
        /// status. pinProjectId comes first, except in CreateSubmittalAttachment, which takes only
        /// the attachment.
        /// </summary>
        int CreateSubmittalComment(int pinProjectId, SubmittalComment submittalComment);
        int CreateSubmittalTrack(int pinProjectId, SubmittalTrack submittalTrack);
        bool AddComment(int PINProjectId, SubmittalTrack submittalTrack);
        int CreateSubmittalAttachment(SubmittalAttachment attachment);

        int GetLatestSetNoBySubmittalId(int pinProjectId, int submittalId);
        int GetLatestSetNoFromAttachmentMergeBySubmittalId(int pinProjectId, int submittalId);
        int GetLatestOrdinalNumberBySubmittalId(int PINProjectId, int SubmittalId);

        int CreateSubmittalAttachmentMultiple(IList<SubmittalAttachment> attachments);
        int CreateSubmittalRecipient(int pinProjectId, SubmittalRecipient submittalRecipient);
        CreateSubmittalResponse ReassignSubmittal(int pinProjectId, int submittalID, int userId, SubmittalRecipient item);
        CreateSubmittalResponse ForwardSubmittal(int pinProjectId, int submittalID, int userId, SubmittalEntity item);
        int UpdateSubmittal(int pinProjectId, SubmittalEntity submittalEntity);
        List<SubmittalCompany> GetSubmittalCompanyList(int pwAccountId, int pinProjectId, string CompanyName = "");
        /// <summary>
        /// searchText, callingCtl and key2 all default to "".
        /// </summary>
        GetUserInfoListResponse GetSubmittalCompanyUserList(int companyAccountId, int pinProjectId, int submittalId, string searchText = "", string callingCtl = "", string key2 = "");
        CreateSubmittalSettingResponse CreateSubmittalSetting(SubmittalSetting item);
        UpdateSubmittalSettingResponse UpdateSubmittalSettingBySubmittalSettingID(SubmittalSetting item);
        GetSubmittalSettingResponseList GetSubmittalSettingByListPINProjectID(int PWAccountID, int PINProjectID);
        GetSubmittalSettingPWAccountIDAndPCModuleIDResponseList GetSubmittalSettingListByPWAccountIDAndPCModuleID(int PWAccountID, int pinProjectId, int PCModuleID);
        GetSubmittalSettingResponse GetSubmittalSettingByPINProjectID(int PWAccountID, int PINProjectID);
        /// <summary>
        /// PWUserId is a string here, while pwAccountId and the other ids are ints.
        /// </summary>
        IntResponse CreateSubmittalAttachmentMerge(int SubmittalId, int pinProjectId, int pwAccountId, string PWUserId);
        SubmittalDownloadToPdfResponse SubmittalDownloadToPdf(int PWAccountID, int pinProjectId, int SubmittalId, int IsCoverPageRequired);
        ImportSubmittalMappingResponse ImportDataByMapping(int pinProjectId, SubmittalImportDataMappingObject importObject);
        /// <summary>
        /// IsInsertRequest defaults to 0.
        /// </summary>
        GetImportExportEntityResponse GetImportLogStatus(int pinProjectId, int objectId, int IsInsertRequest=0);
        GetSubmittalWorkflowResponse GetSubmittalWorkflowById(int PINProjectID, int SubmittalWFId);
        DeleteSubmittalResponse DeleteSubmittal(int pinProjectId, int submittalId);

        PricingDetailsResponse GetPricingProducts(int pcModule);

        CreatePricingProductResponse SavePurchasedProducts(IList<PricingProduct> products, int pcModule, bool FirsttimePurchase);
        ProductPermissionResponse GetProductPermission(int pwAccountID, int pwUserID, int pcModule);
        PricingUserBreakupResponse GetInternalExternalUserDetails(int pwAccountId, int pcModule);

        // FeedBack
        IntResponse SaveFeedBack(FeedBackSend FeedbackDetails, int PWUserID);
        
        FeedBackSend GetFeedBackDetails(int PWUserID);

        IntResponse UpdateLoginTime(int PWAccountID, int PWUserID);
        int GetLoginCount(int pwUserId);
        IntResponse UpdateLoginCount(int pwUserId, int LoginCount);
        Account GetUserActivatedDate(int PWUserID);
        IntResponse UpdateUserActivatedDate(int PWUserID);

        /// <summary>
        /// Every argument is required, including both docPrevAngle and rotationAngle and the page
        /// range currentPage to endPage. rotateAllPages is a bool.
        /// </summary>
        IntResponse RotatePublishedDocument(int pinProjectId, int docRevId, int docRefRevId, int docPrevAngle, int rotationAngle, int currentPage, int endPage, bool rotateAllPages);
        IntResponse QueuePageForViewWithPriority(int pinProjectId, int docRevId, int docRefRevId, int currentPage);

        IntResponse GetAccountPaymentModeByAccountID();

        DateTime GetCurrentDateTime();

        GetContactListResponse GetSortedContactList(string StrCondition, int ContactListForShare);

        int UpdateAttachemntCountAfterCommentAttachmentupload(int pwAccountId, int PINProjectID, int PunchID);

        SupportLinkDetails GetSupportDesc(int pwUserId);
        MoveFolderResponse MoveFolder(int pinProjectId, int sourceFolderId, int targetFolderId);
        bool IsMoveFolderPermissible(int pinProjectId);
        MoveDocumentResponse MoveDocuments(int pinProjectId, string projDocsJsonString, string selectionParam ,int targetFolderId);

        IntResponse CheckForCurrentVCStatus(int docRevId, int pinPrjId);

        /// <summary>
        /// docVCStatus is passed as a VCStatusType value alongside the password and ids.
        /// </summary>
        DocumentPasswordProcessInfoReturnObject ProcessPasswordProtectedDocument(int docRevId, VCStatusType docVCStatus, string docPassword, int pinProjectId);

        Document GetDocRevisionDataByRevId(int docRevId, int pinProjectId, bool requiredNewViewerData);

        //Outlook email export
        ExportOutlookResponse ExportOutlookMessageList(int ModuleID, int PageNo, int PageSize);
        
        /// <summary>
        /// Differs from the earlier overload by the required pinprojectid. See that overload for
        /// which call binds where.
        /// </summary>
        GetDocumentResponse GetProjectDocumentRevisionDetail(int documentRevisionId, int pinprojectid , bool requiredNewViewerData = false);
        MoveStatusResponse GetMoveStatus(int sessionId);
        GetDocumentFileCountResponse DocumentFileCount(int PINProjectID, int ProjectFolderID);
        void ClearServerCacheOnAddChangeCreditCardRequest();
        CountryInfo GetCountryByStateId(int StateId);
        int InsertClientInfo(ClientInfo clientinfo);

        int UpdateIsSampleVideoViewed(int PWUserID);

        void CreateAccountTeam(int pwUserId, AccountTeam objAccountTeam);

        /// <summary>
        /// GetUploadPresingedURLCommon and IsS3FileExists take the same S3FileAttribute, returning
        /// a URL string and a bool respectively.
        /// </summary>
        string GetUploadPresingedURLCommon(S3FileAttribute s3fileAttribute);

        bool IsS3FileExists(S3FileAttribute s3fileAttribute);
    }
}
