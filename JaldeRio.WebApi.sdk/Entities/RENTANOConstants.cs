/*
 * Declares the enums, plus one static class, that give names to the integer codes used across the
 * SDK's entities. They cover response results, sharing, search-index queue states, storage and
 * upload progress, licensing, privileges, email templates, and the RFI, punch and submittal
 * workflows. Every member has an explicit number, so renumbering one changes how an integer
 * already in use maps back to a name. Many members carry DescriptionAttribute text, read through
 * System.ComponentModel, that can differ from the member name. Parallel enums for related ideas do
 * not always share numbering, so converting between them should go by meaning rather than by
 * casting the integer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace JaldeRio.WebApi.sdk.Entities
{
	/// <summary>
	/// Page Caller Type
	/// </summary>
	public enum PageCallerType
	{
		/// <summary>
		/// Zero is also the default of an unassigned field of this type, so a caller that was never
		/// set reads as None.
		/// </summary>
		None = 0,
		Default = 1,
		PhotoAttribute = 2,
		GlobalSearch = 3,
		UploadPhotos = 4,
		ModuleSearch = 5,
		SinglePhotoAttrUpdate = 6
	}
    /// <summary>
    /// Unit of Reminder Nortification Worksflow RFI
    /// </summary>
    public enum RFIUnitOfReminder
    {
        /// <summary>
        /// The Description text matches the member name and can be read by reflection for display.
        /// There is no zero member, so default(RFIUnitOfReminder) is 0, a value with no name.
        /// </summary>
        [Description("WorkingDays")]
        WorkingDays = 1,
        [Description("CalendarDays")]
        CalendarDays = 2
    }
    /// <summary>
    /// Unit of Reminder Nortification Worksflow Submittal
    /// </summary>
    public enum SubmittalUnitOfReminder
    {
        /// <summary>
        /// Same members and values as RFIUnitOfReminder, so 1 and 2 carry the same meaning in both
        /// enums.
        /// </summary>
        [Description("WorkingDays")]
        WorkingDays = 1,
        [Description("CalendarDays")]
        CalendarDays = 2
    }
    
	#region Redirect link on Session timeout
	/// <summary>
	/// None is 0, so an unset value points to neither the login page nor the sign-up page.
	/// </summary>
	public enum RedirectLinkPage
	{
		None=0,
		Login=1,
		SignUp=2
	}
	#endregion

	#region User Registration and Login
	/// <summary>
	/// Type of Registration for a user
	/// </summary>
	public enum RegistrationType
	{
		/// <summary>
		/// Values start at 1, so a zero or unset value names no registration type.
		/// </summary>
		NormalRegistration = 1, // Normal Registration
		RestrictedRegistration = 2, // Restricted Registration
		NormalLogin=3 // Normal Login
	}
	#endregion Added for User Registration and Login

	#region Response
	/// <summary>
	/// Several members are aliases: SUCCESS, Success, Sucess, Successfull, OK and Ok all equal
	/// Successful (1), and FAILED and Error equal Failed (2). Enum.Parse of any of these spellings
	/// yields the same value and == treats them as identical, but ToString on 1 may return any one
	/// of the aliased names, so compare values rather than strings.
	/// </summary>
	public enum ResponseStatus
	{
		Unknown = 0,
		Successful = 1,
		Failed = 2,
		noPermission = 3,
		DuplicateData = 4,
		SUCCESS = Successful,
		FAILED = Failed,
		Success = Successful,
		Sucess = Successful,
		Successfull = Successful,
		OK = Successful,
		Ok = Successful,
		Error = Failed,
		/// <summary>
		/// PartialSuccess is a distinct value (5), not an alias of Successful, so a check for
		/// Successful alone does not match it.
		/// </summary>
		PartialSuccess = 5
	}
	#endregion

	#region Share
	/// <summary>
	/// No zero member, so default(ShareAccessType) is 0, which matches neither full nor folder
	/// sharing.
	/// </summary>
	public enum ShareAccessType
	{
		FullShare = 1,
		FolderShare = 2
	}

	/// <summary>
	/// Numbering starts at 1, so 0 names no response state.
	/// </summary>
	public enum ProjectResponseStatus
	{
		NotAtResponded = 1,
		Accepted = 2,
		Denied = 3,
		OptoutforFurterNotification = 4
	}

	/// <summary>
	/// None is 0 and is the default, and the share views that follow are numbered 1 to 6.
	/// </summary>
	public enum ProjectShareActionType
	{
		None = 0,
		CollaborativeUser = 1,
		ShareActivity = 2,
		ShareHistory = 3,
		ShareByMe = 4,
		ShareByOthers = 5,
		ShareByMeCollaborative = 6
	}

	/// <summary>
	/// Active is 0, so a status that was never set reads as Active rather than InActive.
	/// </summary>
	public enum ProjectShareFolderStatus
	{
		Active = 0,
		InActive = 1
	}
    #endregion

    #region Share Answer
    /// <summary>
    /// ShareResponseStatus and ShareResponseStatusType give 1, 2 and 3 the same meanings. Only
    /// ShareResponseStatus names 0, as None, so casting 0 into ShareResponseStatusType yields an
    /// unnamed value.
    /// </summary>
    public enum ShareResponseStatus
    {
        None = 0,
        Pending = 1,
        Accepted = 2,
        Declined = 3
    }
    public enum ShareResponseStatusType
    {
        Pending = 1,
        Accept = 2,
        Decline = 3
    }

    

    #endregion Share Acceptance

	#region FileMind File Explorer
	#region SolrQueueStatus
	/// <summary>
	/// States come in numeric blocks per operation: a request value, then an in-progress value one
	/// higher, a failed value two higher and, for metadata and custom properties, a stale value
	/// three higher. For example, UpdateMetadata runs 26, 27, 28, 29. Gaps such as 9–11 and 15–18
	/// have no names, and the success values 60 and 120 sit apart from their blocks, so the numbers
	/// cannot be walked by simple increment.
	/// </summary>
	public enum SolrQueueStatus
	{
		ReadyForOCR = 5,
		OCRInProgress = 6,
		OCRFailed = 7,
		ToBeUploadedToS3 = 8,
		ReadyForContentIndexing = 12,
		ContentIndexingInProgress = 13,
		ContentIndexingFailed = 14,
		IndexNewDocument = 19,
		IndexNewDocumentInProgress = 20,
		IndexNewDocumentFailed = 21,
		UpdateMetadata = 26,
		UpdateMetadataInProgress = 27,
		UpdateMetadataFailed = 28,
		UpdateMetadataStale = 29,
		UpdateDocumentCustomProperties = 34,
		UpdateDocumentCustomPropertiesInProgress = 35,
		UpdateDocumentCustomPropertiesFailed = 36,
		UpdateDocumentCustomPropertiesStale = 37,
		Delete = 41,
		DeleteInProgress = 42,
		DeleteFailed = 43,
		DeleteCustomProperty = 46,
		DeleteCustomPropertyInProgress = 47,
		DeleteCustomPropertyFailed = 48,
		IndexingComplete = 50,
		UpdateMasterData=54,
		UpdateMasterDataInProgress=55,
		UpdateMasterDataFailed=56,
		UpdateMasterDataSuccess=60,
		UpdateObjectRename = 111,
		UpdateObjectRenameInProcess =112,
		UpdateObjectRenameFailed=113,
		UpdateObjectRenameSuccess = 120
	}
	#endregion SolrQueueStatus

	#region SolrQueueUpdateType
	public enum SolrQueueUpdateType
	{
		Create = 1,
		Update = 2,
		Delete = 3,
		MoveFolder=4
	}
	#endregion SolrQueueUpdateType

	#region SolrQueueObjectType
	/// <summary>
	/// Values are sparse (3, 4, 7, 16, 17, 66, 84, 100), so any lookup must use these exact
	/// numbers, not positions in the list.
	/// </summary>
	public enum SolrQueueObjectType
	{
		Folder = 3,
		File = 4,
		Project = 7,
		User = 16,
		Contact = 17,
		FileRevision = 66,
		Order = 84,
		CustomProperty = 100
	}
	#endregion SolrQueueObjectType

	#region SolrQueueLogMessageType
	/// <summary>
	/// Levels rise from Trace (1) to Fatal (6), so a comparison such as level &gt;= Warn selects
	/// Warn, Error and Fatal.
	/// </summary>
	public enum SolrQueueLogMessageType
	{
		Trace = 1,
		Debug = 2,
		Info = 3,
		Warn = 4,
		Error = 5,
		Fatal = 6
	}
	#endregion SolrQueueLogMessageType
	#endregion FileMind File Explorer

	#region User Notifications and Scenarios
	/// <summary>
	/// Values start at 1, so 0 names no notification state.
	/// </summary>
	public enum UserNotificationStatus
	{
		NotificationPending = 1,
		NoActionTaken = 2,
		UserNotified = 3,
        UserProcessCompletedDoNotIndex=4
	}
	/// <summary>
	/// None is 99 while DonotIndex is 0, so default(PublishOptions), and any field that was never
	/// set, mean DonotIndex, not None.
	/// </summary>
	public enum PublishOptions
	{
		None = 99,
        DonotIndex = 0,
		AutoOCR = 1,
		FileNameAsSheetName = 2,
		ByOrdinal = 3,
		AssignToARCDivision = 4,
        //Return Values
        SkipPublish = 5,
        ManualIndex=6,
        CancellAll=7,
        Completed = 8,
        PartiallyCompleted = 9
	}
	#endregion User Notifications and Scenarios

	#region User Preferences
	/// <summary>
	/// Short is 0 and therefore the default value of this type.
	/// </summary>
	public enum UserPreferenceType
	{
		Short=0,
		FolderTreePin=1,
		ProjectTab=2,
		ProjectViewChange=3,
		LastModuleAccess=4
	}
	#endregion User Preferences

	#region Policy_Constants
	/// <summary>
	/// IsPolicyAccepted and ProjectLevelPolicyEnableTrue both have the value 1, so they compare
	/// equal, and converting 1 to a string may give either name. ProjectLevelPolicyEnableFalse is 0
	/// and is the default.
	/// </summary>
	public enum PolicyAcceptStatus
	{
        IsPolicyAccepted=1,
        ProjectLevelPolicyEnableFalse=0,
        ProjectLevelPolicyEnableTrue=1
	}
    public enum PolicyType
    {
        Share = 1
    }
	#endregion

	#region Zip Download
	/// <summary>
	/// Members are not in numeric order and the values skip 11 and 14, with Album the lowest at 10.
	/// </summary>
	public enum ZipModuleType
	{
		Folder=12,
		File=13,
        DocumentWithMarkUp = 15,
        Album = 10
	}
	#endregion

	#region StorageStatusIndicator
	/// <summary>
	/// The failure values 6 and 7 come after the completion values, so a larger value does not mean
	/// the file is further along. Values 9–11 name further states beyond the NAS and S3 upload
	/// sequence.
	/// </summary>
	public enum StorageStatusIndicator
	{
		NASUploadStarted=1,
		NASUploadCompleted=2,
		S3UploadStarted=3,
		S3UploadCompleted=4,
		FileReadyToServeFromS3=5,
		NASUploadFailed=6,
		S3UploadFailed=7,
		FileReadyToServeFromS3AndNasDeleted=8,

		InCompleteZipInNAS=9,
        PostOperationStarted=10,
        DeleteOperationStarted=11
	}
	#endregion StorageStatusIndicator

	#region Viewer Constants
	/// <summary>
	/// NotSupported is 0, so an unset viewer type reads as not supported.
	/// </summary>
	[Serializable]
	public enum RENTANOViewerType
	{
		NotSupported = 0,
		DrawingImage = 1,
		DirectFileView = 2,
		ProtectedFileView = 3
	}

	/// <summary>
	/// Values 4–7 cover password-protected files: pending, success, invalid password and failure.
	/// </summary>
	[Serializable]
	public enum VCStatusType
	{
		None = 0,
		InProcess = 1,
		Completed = 2,
		Failed = 3,
		PasswordProtectedPending = 4,
		PasswordProtectedSuccess = 5,
		InvalidPassword = 6,
		PasswordFileFailed = 7
	}
	#endregion

	#region User License Type
	/// <summary>
	/// UserLicenseType and UserLicenceType agree on values 0–4. Only UserLicenseType has Guest (5),
	/// so casting 5 into UserLicenceType gives an unnamed value.
	/// </summary>
	public enum UserLicenseType
    {
        Contact =          0,	//registration is on process
        FreeUser =         1,	// If he has been "hosted by" any other users
        HostingUser =      2,	//if he has created any shares
        CollaborativeUser= 3,	//if has been share with by other users
        LiteUser =         4,	//if he has created any projects
        Guest=             5    //if he has been Guest
	}
	public enum UserLicenceType
	{
		Contact = 0,	//registration is on process
		FreeUser = 1,	// If he has been "hosted by" any other users
		HostingUser = 2,	//if he has created any shares
		CollaborativeUser = 3,	//if has been share with by other users
        LiteUser = 4	//if he has created any projects
	}
	#endregion

	#region Send Reminder
	public enum TentApplicationAppID
	{
		PWC = 1,
		ishipdocs = 2,
        RENTANO=3,
        Abacus=4
	}
	#endregion

	#region UploadStatus
	/// <summary>
	/// Failed is an alias of Error (1): both compare equal, and either name may come back from
	/// ToString. None is 0 and is the default.
	/// </summary>
	public enum UploadStatus
	{
        None = 0,
		Error = 1,
		Failed = Error,
		Completed = 2,
		Uploading = 3,
		Initializing = 4,
		Cancelled = 5
	}
    #endregion

    #region UploadFailureTypeEnum
    /// <summary>
    /// Each Description matches its member name with the same casing, for example Rfi gives "Rfi".
    /// </summary>
    public enum UploadFailureTypeEnum
    {
        [Description("Document")]
        Document = 1,
        [Description("Photo")]
        Photo = 2,
        [Description("Punch")]
        Punch = 3,
        [Description("Rfi")]
        Rfi = 4,
        [Description("Submittal")]
        Submittal = 5
    }
    #endregion

	#region SharedWithUsPage
	public enum ProjectType
	{
		PublicProject = 1,
		PrivateProject = 2,
		Favorite = 3,
        Guest = 4
	}

    public enum ProjectGuestUserStatus
    {
        Active = 1,
        InActive = 2
    }
    /// <summary>
    /// None is 0 and is the default when no protected-document step applies.
    /// </summary>
    public enum ProtectedDocResponseType
    {
        None = 0,
        PasswordProcess = 1,
        GetPassword = 2
    }

    /// <summary>
    /// Numbering runs 1–53, then 57, 58 and 61–65, so 54–56, 59 and 60 have no member. Many
    /// privileges come in Self/All pairs with consecutive values, for example UpdateDocumentSelf 13
    /// and UpdateDocumentAll 14.
    /// </summary>
    public enum RENTANOUserPrivilege
    {
        ShareProjectRead = 1,
        ShareProjectWrite = 2,
        ShareProjectHistorySelf = 3,
        ShareProjectHistoryAll = 4,
        ReadDocument = 5,
        ShareDocument = 6,
        SendDocument = 7,
        CreateDocumentShortcut = 8,
        DownloadDocument = 9,
        ExportDocument = 10,
        OrderPrintDocument = 11,
        CreateDocument = 12,
        UpdateDocumentSelf = 13,
        UpdateDocumentAll = 14,
        DeleteDocumentSelf = 15,
        DeleteDocumentAll = 16,
        PublishSelf = 17,
        PublishAll = 18,
        DocumentRevisionHistroy = 19,
        ShareDocumentHistorySelf = 20,
        ShareDocumentHistoryAll = 21,
        ViewProjectActivity = 22,
        CreateAlbum = 23,
        DownloadAlbum = 24,
        SendLinkAlbum = 25,
        UpdateAlbumSelf = 26,
        UpdateAlbumAll = 27,
        DeleteAlbumSelf = 28,
        DeleteAlbumAll = 29,
        ViewAlbum = 30,
        CreatePhoto = 31,
        DownloadPhoto = 32,
        SendLinkPhoto = 33,
        UpdatePhotoSelf = 34,
        UpdatePhotoAll = 35,
        DeletePhotoSelf = 36,
        DeletePhotoAll = 37,
        ViewPhoto = 38,
        CreatePhotoAnnotation = 39,
        UpdateDeletePhotoAnnotSelf = 40,
        UpdateDeletePhotoAnnotAll = 41,
        CreatePunchAnnotation = 42,
        UpdatePunchAnnotSelf = 43,
        UpdatePunchAnnotAll = 44,
        DeletePunchAnnotSelf = 45,
        DeletePunchAnnotAll = 46,
        ViewPunchAnnotation = 47,
        CreateRFIAnnotation = 48,
        UpdateRFIAnnotSelf = 49,
        UpdateRFIAnnotAll = 50,
        DeleteRFIAnnotSelf = 51,
        DeleteRFIAnnotAll = 52,
        ViewRFIAnnotation = 53,
        CreateHyperlink = 57,
        ViewHyperlink = 58,
        MoveFolder = 61,
        MoveDocument = 62,
        DeleteMail = 63,
        CreateMeasurement=64,
        ViewMeasurement=65
    }

    /// <summary>
    /// Roles start at 1, so 0 names no role.
    /// </summary>
    public enum RENTANOUserRole
    {
        Guest=1,
        Employee=2,
        GuestEdit = 3,
        GuestEditPublishAll=4,
        GuestPublishAll=5

    }
	#endregion

	#region PDF REPORTS XML



    /// <summary>
    /// All three members share the value 22. As aliases they compare equal, and converting 22 back
    /// to a name may return any of the three.
    /// </summary>
    public enum RequestTypeForPDFReports
    {
        RFIPdfFile = 22,
        PunchPdfFile = 22,
        SubmittalPdfFile=22
    }


    /// <summary>
    /// Same values as PunchAddressType: TO is 1 and CC is 2.
    /// </summary>
    public enum PunchAddressTypeReportxml
    {
         [Description("TO")]
        TO = 1,
          [Description("CC")]
        CC = 2
    }

    /// <summary>
    /// Shares values 1–4 with PunchStatus and adds Reopen (5) and Draft (6), which PunchStatus does
    /// not name.
    /// </summary>
    public enum PunchStatusReportxml
    {
        Open = 1,
        Closed = 2,
        Rejected = 3,
        Completed = 4,
        Reopen = 5,
        Draft = 6
    }
	#endregion	

	#region Search
	/// <summary>
	/// Search response Type
	/// </summary>
	public enum SearchResponseType
	{
		/// <summary>
		/// View is 0 and is the default.
		/// </summary>
		View = 0,
		Json = 1
	}

	#region SearchFieldDataType
	public enum SearchFieldDataType
	{
		String = 1,
		Numeric = 2,
		DateTime = 3,
		Boolean = 4,
		Custom = 5,
		PreDefined = 6
	}
	#endregion

	#region SearchArea
	/// <summary>
	/// The area where the Search Result will get
	/// </summary>
	public enum SearchArea
	{
		/// <summary>
		/// All is 0 and is the default. Values 9–11 have no member, and the later members are not
		/// in numeric order: User is 14 while Punch is 13.
		/// </summary>
		All=0,
		Projects=1,
		Files=2,
		Folders=3,
		Contacts=4,
		Orders=5,
		FilesAndFolders=6,
		Inbox=7,
		Tracking=8,
        DocumentPage=12,
        User=14,
        Punch=13,
        Rfi =15,
        Photos=16,
        PhotosAndAlbums=17,
        Submittal=18,
        OutLook=19,
        LatestDocument=20
	}
	#endregion
	#endregion

	public enum PermissionObjectType
	{
		None=0,
		Team=1,
		TeamMember=2,
		Folder=3,
		File=4,
		Cabinet=5,
		Account=6,
		User=7,
        AccountManagement=8
	}

	public enum UserProjectPermissionType
	{
		None = 0,
		Full = 1,
		Limited = 2,
		Readonly = 3
	}

    public enum UserMap
    {
        None = 0,
        AccountUser = 1,
        OAuthUser=2
    }

	#region Account
	public enum ResourceType
	{
		User=1,
		ShareProject=2
	}
	#endregion

	/// <summary>
	/// Every code is explicit, running from 0 with gaps at 35–37 and 55–64. A new name inserted in
	/// the middle needs its own unused number and leaves the existing numbers unchanged.
	/// </summary>
	public enum TemplateSetCodeEnum
	{
		TeamInclusionForRegisteredUser=0,
		TeamInclusionForNonRegisteredUser=1,
		Registration=2,
		PromoteUser=3,
		ForgetPassword=4,
		Meeting=5,
		Task=6,
		DocumentCommunication=7,
		MeetingResponse=8,
		AccountApproveToSalesTeam=9,
		AccountStatusChange = 10,
        TeamInclusionOwner=11,
        TeamInclusionResponse=12,
        TaskDeletion=13,
        MeetingDeletion = 14,
        InviteDropbox = 15,
        UserMessageArchival = 16,
        ShareCabinetItem = 17,
        CabinetItemComment = 18,
        AccountExpiry = 19,
        SubscribeAccount = 20,
        AccountSubscribeChange = 21,
        DeleteUser = 22,
        LinkedWithExistingUser = 23,
        DeleteProject = 24,
        TrialExpiryReminder = 25,
        SubscriptionExpiryReminder = 26,
        SubscriptionExpired = 27,
        TrialExpired = 28,
        RenewalPendingReminder = 29,
        AccountStatusChange4Trial = 30,
        UploadFilesInDropbox = 31,
        PromotedFromLiteUser = 32,
        AccountApproveToReseller = 33,
        CommonNotificationOnDownload = 34,
        TeamUserExpiryReminder = 38,
        TeamUserExpiry = 39,
        TeamUserExpiryReminderToOwner = 40,
        TeamUserExpiryToOwner = 41,
        ProjectStatusChange = 42,
        ProjectArchiveComplete = 43,
        SendArchivedProjectContentViaEmail = 44,
        RetentionExpiryReminder = 45,
        RetentionDocumentCleanupComplete = 46,
        RFI = 47,
        RFIResponseStatus = 48,
        Submittal = 49,
        SubmittalResponse = 50,
        RFILink = 51,
        SubmittalLink = 52,
        HostUserApproval = 53,
        Feedback = 54,
        RENTANORegistration = 65,
        RENTANOForgetPassword = 66,
        RENTANOAccountStatusChange = 67,
        RENTANOAccountStatusChange4Trial = 68,
        RENTANOAccountApproveToAdmin = 69,
        RENTANOShareProjectLink = 70,
        RENTANOShareContact = 71,
        RENTANOShareFolder = 72,
        RENTANODropFiles = 73,
        RENTANOShareFileLink = 74,
        RENTANOCreateUser =75,
        RENTANOFileToARC=76,
        RENTANOShareProjectLinkUpdate=77,
        RENTANOGuestProjectAcceptance = 78,
        EmailToResellerOnRENTANORegistration=79,
        EmailOnFeedbackFormReceive=80,
        AccountActivationEmail = 81,
        SkySitePackageUpgradeRequest =82,
        SkySiteLowSpaceReminder =83,
        SkySiteApprovePackageUpgrade=84,
        SkySiteUnpublishReminder =85,
        ResendAccountActivationEmail=86,
        SkySiteMaintenanceEmail=87,
        SkySiteFeatureUpgradeEmail=88,
        SkySiteAnnouncementEmail =89,
            SkySiteWelcomeEmail=90,
		SkySiteExtendTrialExpiry=91,
        SkySiteTrialExpiryReminder=92,
        SkySiteTrialExpired = 93,
        SkySiteTrialExpiredEmailToGuestUser = 94,
        SkySiteRFICreate=95,
        SkySiteRFIStatusChange=96,
        SkySiteRFIComment=97,
        SkySitePunchCreate=98,
        SkySitePunchStatus=99,
        SkySiteRFIForward=100,
        SkySiteExceptionEmail=101,
        SkySitePunchCC=102,
        RENTANOGuestProjectDecline=103,
        SkySiteEmailVerification =104,
        
        SkySiteShareProjectOwnerforBilling = 105,
        SkySiteShareFolderOwnerforBilling = 106,
        SkySiteShareProjectRecipientWithAmount = 107,
        SkySiteShareFolderRecipientWithAmount = 108,
          SkySiteShareEdit = 109,
        SkySiteCardVerificationSuccess = 110,
        SkySiteCardVerificationFailure = 111,
        SkySiteCardModify = 112,
        SkySiteCardStop = 113,
        SkySiteAddingUsersandBilling = 114,
        SkySitePaymentDeductionSuccessfull =115,
        SkySitePaymentDeductionFailure = 116,
        SkySiteBillingDetails=117
	}

	public enum TemplateSettings
	{
		Notification = 1,
		Modal = 2
	}

	public enum VisibilityStatusType
	{
		Show=1,
		Hide=2,
		Disable=3
	}

	public enum PlacementSettings
	{
		Inside=1,
		Outside=2
	}

	public enum PricingModuleCategory
	{
		DocumentManagement=1,
		Sharing=2,
		ProjectManagement=3,
		BidManagement=4,
		IntegrationAndCustomization=5
	}

	#region PricingModuleCategoryMap
	public static class PricingModuleCategoryMap
	{
		private static KeyValuePair<int, int> _map;
	}
	#endregion

	#region UserCreationFailureStatus
	/// <summary>
	/// None is 0, the default when no failure reason is set.
	/// </summary>
	public enum UserCreationFailureStatus
	{
		None=0,
		MaxLengthExceed=1
	}
	#endregion

	#region PhotoItemType
	public enum PhotoItemType
	{
		PhotosFolder = 1,
		Album = 2,
		Image = 3
	}
	#endregion PhotoItemType

	

	#region Photo Gallery Upload

	#region PhotoUploadStatus
	/// <summary>
	/// Upload states are 1–4 and thumbnail states 11–13. The first four match PhotoUploadLogStatus
	/// value for value.
	/// </summary>
	public enum PhotoUploadStatus
	{
		ToBeUploaded = 1,
		UploadInProgress = 2,
		UploadCompleted = 3,
		UploadFailed = 4,
		ThumbnailInProgress = 11,
		ThumbnailCompleted = 12,
		ThumbnailFailed = 13
	}
	#endregion PhotoUploadStatus

	#region PhotoUploadLogStatus
	public enum PhotoUploadLogStatus
	{
		ToBeUploaded = 1,
		UploadInProgress = 2,
		UploadCompleted = 3,
		UploadFailed = 4
	}
	#endregion PhotoUploadLogStatus
	#endregion Photo Gallery Upload
	#region SubmittalAddressType

	/// <summary>
	/// Sender is 0 here but 1 in SubmittalAddressType, and TO, CC and BCC are likewise one lower
	/// here, so converting between the two enums must go by name, not by integer.
	/// </summary>
	public enum RFIAddressType
    {
        [Description("Sender")]
        Sender = 0,
        [Description("TO")]
        TO = 1,
        [Description("CC")]
        CC = 2,
        [Description("BCC")]
        BCC = 3,
        [Description("Forward")]
        Forward = 4,
        [Description("APAdmin")]
        APAdmin = 5
    }

    public enum RFILastActivity
    {
        [Description("Created")]
        Created = 1,
        [Description("Forwarded")]
        Forwarded = 2
    }

    /// <summary>
    /// None is 0 and is the default.
    /// </summary>
    public enum RFIResponseStatus
    {
        [Description("None")]
        None = 0,
        [Description("Answer")]
        Answer = 1,
        [Description("Comment")]
        Comment = 2
    }
    public enum PunchAddressType
    {
        [Description("TO")]
        TO = 1,
        [Description("CC")]
        CC = 2
    }

    public enum PunchStatus
    {
        [Description("Open")]
        Open = 1,
        [Description("Closed")]
        Closed = 2,
        [Description("Rejected")]
        Rejected = 3,
        [Description("Completed")]
        Completed = 4
    }

    public enum SubmittalAddressType
    {
        [Description("Sender")]
        Sender = 1,
        [Description("TO")]
        TO = 2,
        [Description("CC")]
        CC = 3,
        [Description("BCC")]
        BCC = 4
    }
	#endregion SubmittalAddressType

	#region SubmittalAttachmentType
	/// <summary>
	/// External is 1 and Internal is 2, the reverse of SubmittalAttachmentType, so casting an
	/// integer from one enum to the other swaps internal and external.
	/// </summary>
	public enum SkySiteAttachmentType
	{
		External = 1,
		Internal = 2
	}

	public enum SubmittalAttachmentType
	{
		[Description("Internal")]
		Internal = 1,
		[Description("External")]
		External = 2
	}
	#endregion SubmittalAttachmentType

	#region SubmittalStatus
    /// <summary>
    /// ReOpen's Description is "Reopen", which differs in case from the member name, so text from
    /// the attribute and text from ToString are not the same.
    /// </summary>
    public enum RFISubmittalStatus
    {
        [Description("Open")]
        Open = 1,
        [Description("Pending")]
        Pending = 2,
        [Description("Approved")]
        Approved = 3,
        [Description("Rejected")]
        Rejected = 4,
        [Description("Close")]
        Close = 5,
        [Description("Reopen")]
        ReOpen =6,
        [Description("Void")]
        Void = 7,
        [Description("Responded")]
        Responded = 8

    }
	/// <summary>
	/// Several Description strings differ from the member names, for example ApprovedAsNoted gives
	/// "Approved as Noted" and ReviseResubmit gives "Revise &amp; Resubmit". Enum.Parse on those
	/// display strings therefore fails.
	/// </summary>
	public enum SubmittalStatus
	{
		[Description("Open")]
		Open = 1,
		[Description("Submitted")]
		Submitted = 2,
		[Description("Reviewed")]
		Reviewed = 3,
		[Description("Approved")]
		Approved = 4,
		[Description("Rejected")]
		Rejected = 5,
		[Description("Resubmitted")]
		Resubmitted = 6,
		[Description("Approved as Noted")]
		ApprovedAsNoted = 7,
		[Description("No Exceptions Taken")]
		NoExceptionsTaken = 8,
		[Description("Closed")]
		Closed = 9,
		[Description("Revise & Resubmit")]
		ReviseResubmit = 10,
		[Description("CustomReject")]
		CustomReject = 11,
		[Description("Forward For Review")]
		ForwardForReview = 12,
		[Description("ForwardForChangeAuthority")]
		ForwardForChangeAuthority = 13
	}
	#endregion SubmittalStatus

	#region SubmittalApprovalStatus
	/// <summary>
	/// Numbered independently of SubmittalStatus: Approved is 1 here but 4 there, and
	/// ApprovedAsNoted is 3 here versus 7, so map between them by name. None is 0 and displays as
	/// "Not set".
	/// </summary>
	public enum SubmittalApproverStatus
	{
		[Description("Not set")]
		None = 0,
		[Description("Approved")]
		Approved = 1,
		[Description("Rejected")]
		Rejected = 2,
		[Description("Approved as Noted")]
		ApprovedAsNoted = 3,
		[Description("No Exceptions Taken")]
		NoExceptionsTaken = 4,
		[Description("ReviseResubmit")]
		ReviseResubmit = 5,
		[Description("CustomReject")]
		CustomReject = 6,
		[Description("Reassign")]
		Reassign = 7,
		[Description("Forward")]
		Forward = 8,
		[Description("ChangeAuthority")]
		ChangeAuthority = 9
	}
	#endregion SubmittalApprovalStatus

	#region SubmittalTrackType
	public enum SubmittalTrackType
	{
		[Description("Submittal Status")]
		SubmittalStatus = 1,
		[Description("Reassign")]
		Reassign = 2,
		[Description("CCComment")]
		CCComment = 3,
		[Description("Forward")]
		Forward = 4
	}

	public enum TrackType
	{
		[Description("Main Submittal Status")]
		MainSubmittal = 1,
		[Description("Approver Status")]
		Approver = 2,
		[Description("Re-assignement Status")]
		Reassignement = 3
	}
	#endregion SubmittalTrackType

	#region SubmittalImportAction
	[Serializable]
	public enum SubmittalImportAction
	{
		Skip = 1,
		Overwrite = 2
	}

	[Serializable]
	public enum SubmittalImportStatus
	{
		WIP = 1,
		DONE = 2
	}
    #endregion SubmittalImportAction
    
    #region SubmittalRecipientType
    /// <summary>
    /// The value is one more than the approver number: Creator is 0 and Submittor is 1, then
    /// ApproverN equals N + 1, so Approver3 is 4 and Approver9 is 10.
    /// </summary>
    public enum WorkflowApproverLevel
    {
        [Description("Creator")]
        Creator = 0,
        [Description("Submittor")]
        Submittor = 1,
        [Description("Approver 1")]
        Approver1 = 2,
        [Description("Approver 2")]
        Approver2 = 3,
        [Description("Approver 3")]
        Approver3 = 4,
        [Description("Approver 4")]
        Approver4 = 5,
        [Description("Approver 5")]
        Approver5 = 6,
		[Description("Approver 6")]
		Approver6 = 7,
		[Description("Approver 7")]
		Approver7 = 8,
		[Description("Approver 8")]
		Approver8 = 9,
		[Description("Approver 9")]
		Approver9 = 10
    }

	/// <summary>
	/// Starts at 1 with Creator, unlike WorkflowApproverLevel, where Creator is 0.
	/// </summary>
	public enum SubmittalRecipientType
	{
		[Description("Creator")]
		Creator = 1,
		[Description("Submitter")]
		Submitter = 2,
		[Description("Approver")]
		Approver = 3,
		[Description("Other")]
		Other = 4
	}
    #endregion SubmittalRecipientType

    #region SmartCC
    public enum TransmittalModuleType
    {
        Share = 1,
        Send = 2
    }

    /// <summary>
    /// Each expiry-change action is one above its base action, for example SendFileEmail 11 and
    /// SendFileExpiryChangeEmail 12. Project shares (1–4) and folder shares (5–8) each run email,
    /// resend, role change, expiry change.
    /// </summary>
    public enum TransmittalActionType
    {
        ProjectShareEmail = 1,
        ProjectShareResendEmail = 2,
        ProjectShareRoleChangeEmail = 3,
        ProjectShareExpiryChangeEmail = 4,
        FolderShareEmail = 5,
        FolderShareResendEmail = 6,
        FolderShareRoleChangeEmail = 7,
        FolderShareExpiryChangeEmail = 8,
        SendFolderEmail = 9,
        SendFolderExpiryChangeEmail = 10,
        SendFileEmail = 11,
        SendFileExpiryChangeEmail = 12,
        SendGalleryEmail = 13,
        SendGalleryExpiryChangeEmail = 14,
        SendAlbumEmail = 15,
        SendAlbumExpiryChangeEmail = 16,
        SendPhotoEmail = 17,
        SendPhotoExpiryChangeEmail = 18
    }
	#endregion

	#region PhotoType
	public enum PhotoType
	{
		Photo=1,
		Video=2
	}
	#endregion PhotoType

	#region WorkflowType
	/// <summary>
	/// Values start at 1, so 0 names no workflow type.
	/// </summary>
	public enum WorkflowType
	{
		Submittal = 1,
		RFI = 2,
		OpenWorkflow = 3
	}
	#endregion WorkflowType

	#region WorkflowEventDefinition
	/// <summary>
	/// NotSet is 0 and is the default. The Descriptions use past-tense text, so Submit displays as
	/// "Submitted".
	/// </summary>
	public enum WorkflowEventDefinition
	{
		[Description("Not Set")]
		NotSet = 0,
		[Description("Submitted")]
		Submit = 1,
		[Description("Accepted")]
		Accept = 2,
		[Description("Rejected")]
		Reject = 3,
		[Description("Clarification Needed")]
		Clarification = 4
	}
	#endregion WorkflowEventDefinition

	#region Description
    /// <summary>
    /// Submit is 0, so an unset action reads as Submit.
    /// </summary>
    public enum SubmittalGrossAction
    {
        Submit = 0,
        Resubmit = 1,
        ApproveReject = 2
    }
	#endregion Description

	#region ProjectItemType
	public enum ProjectItemType
	{
		None=0,
		File=1,
		Folder=2
	}
	#endregion ProjectItemType

	#region Viewer Source Type
	public enum ViewerSourceType
	{
		ProjectFile=1,
		Attachment=2,
		ConvertedFile=3,
		SharedLink=4
	}

	/// <summary>
	/// Unlike ViewerSourceType, this enum names 0 as None, though both give ProjectFile the value
	/// 1.
	/// </summary>
	public enum ViewerObjectType
	{
		None=0,
		ProjectFile = 1,
		TaskAttachment=2,
		ComunicationAttachmnet=3,
		PackageAttachment=4
	}
	#endregion Viewer Source Type
}
