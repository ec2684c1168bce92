/*
 * Defines two enums that name kinds of activity: ActivityType, a two-value edit/add flag, and
 * ActivityTypeEnum, a long catalogue of actions on documents, folders, projects, meetings,
 * communications, accounts, billing, RFIs, punch items and submittals. Every catalogue member
 * except the final three carries a DescriptionAttribute whose text is a readable label that can
 * differ from the member name. Values are set explicitly, so declaration order does not decide
 * them, and the list is grouped by subject rather than sorted. The last three members have no
 * initializer and take values that follow on from the final numbered one.
 */
using System;
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Has two values, Edit = 1 and Add = 2, and no member at 0. So default(ActivityType), which is
    /// what an unset field of this type holds, is 0, a value with no name, and its ToString gives
    /// "0" rather than a label.
    /// </summary>
    public enum ActivityType
    {
        Edit=1,
        Add=2
    }

    /// <summary>
    /// Explicit values run from 1 to 324, with gaps and one shared value, and sit in subject
    /// groups, not in numeric order. Before adding a member, check the whole list for its number,
    /// because the neighbouring lines do not show which numbers are taken. For example, 222, 249 to
    /// 270 and 272 to 279 are unassigned. Casting an unassigned number such as 222 still yields an
    /// ActivityTypeEnum value, but Enum.IsDefined reports false for it and ToString returns the
    /// digits.
    /// </summary>
    public enum ActivityTypeEnum
    {
        /// <summary>
        /// The DescriptionAttribute text is the display label, while ToString returns the member
        /// name. For example, PermissionAddedORChanged (1) prints as "PermissionAddedORChanged",
        /// but its description reads "New permission added or changed". Reading the label takes
        /// reflection on the member's field or TypeDescriptor, and a member without the attribute
        /// yields no label.
        /// </summary>
        [Description("New permission added or changed")]
        PermissionAddedORChanged =1,
        /// <summary>
        /// Four descriptions here, on CabinetModified, NewFolderAdded, FolderModified and
        /// NewCabinet, hold a {0} composite-format placeholder, so the stored text is a template
        /// rather than a finished label. For example, string.Format("{0} modified", "Reports")
        /// produces "Reports modified", while showing the raw text leaves the braces visible.
        /// </summary>
        [Description("{0} modified")]
        CabinetModified = 2,
        [Description("New {0} folder added")]
        NewFolderAdded = 3,
        [Description("{0} folder modified")]
        FolderModified = 4,
        /// <summary>
        /// NewFileUploaded (5) and UploadFile (123) are separate values with the labels "New
        /// document uploaded" and "Upload File". FileDownloaded (8) and DownloadFile (124), NewUser
        /// (17) and AddUser (148), and CreateContact (19) and AddConatct (140) are likewise
        /// separate values. Filtering on one member of such a pair does not match the other.
        /// </summary>
        [Description("New document uploaded")]
        NewFileUploaded = 5,
        [Description("New document revision Added")]
        NewFileRevisionAdded = 6,
        [Description("New document revision uploaded")]
        FileRevisionUploaded = 7,
        [Description("Document downloaded")]
        FileDownloaded = 8,
        [Description("Document shared")]
        FileShared = 9,
        [Description("Folder shared")]
        FolderShared = 10,
        [Description("New {0} added")]
        NewCabinet =11,
        [Description("Share comments added")]
        AddComments = 12,
        [Description("Shared item responded")]
        RecipientReponse = 13,
        [Description("Registration")]
        Registration = 14,
        [Description("New Account")]
        NewAccount = 15,
        [Description("Update Account")]
        UpdateAccount = 16,
        [Description("New User")]
        NewUser = 17,
        [Description("Update User")]
        UpdateUser = 18,
        [Description("Create Contact")]
        CreateContact = 19,
        [Description("Update Contact")]
        UpdateContact = 20,
        [Description("Delete permission")]
        PermissionDeleted = 21,
        [Description("Create Single Sign")]
        CreateSingleSign = 22,
        [Description("Update Single Sign")]
        UpdateSingleSign = 23,
        [Description("Add Update Account CSI")]
        AddUpdateAccountCSI = 24,
        [Description("Delete Account CSI")]
        DeleteAccountCSI = 25,
        [Description("Add Update Master CSI")]
        AddUpdateMasterCSI = 26,
        [Description("Add Update Contact CSI")]
        AddUpdateContactCSI = 27,
        [Description("Delete Contact CSI")]
        DeleteContactCSI = 28,
        [Description("Delete All Contact CSI")]
        DeleteAllContactCSI = 29,
        [Description("New Partner Company Map")]
        NewPartnerCompanyMap = 30,
        [Description("Update Map Partner Company")]
        UpdateMapPartnerCompany = 31,
        [Description("Change Partner Company Map")]
        ChangePartnerCompanyMap = 32,
        [Description("Add Search Link And Tag")]
        AddSearchLinkAndTag = 33,
        [Description("Delete Search Link And Tag")]
        DeleteSearchLinkAndTag = 34,
        [Description("Add Custom Role")]
        AddCustomRole = 35,
        [Description("Update Custom Role")]
        UpdateCustomRole = 36,
        [Description("Delete Custom Role")]
        DeleteCustomRole = 37,
        [Description("Add Meeting")]
        AddMeeting = 38,
        [Description("Add Meeting Recipient")]
        AddMeetingRecipient = 39,
        [Description("Delete Meeting Recipient")]
        DeleteMeetingRecipient = 40,
        [Description("Add Meeting Attachment")]
        AddMeetingAttachment = 41,
        [Description("Delete Meeting Attachment")]
        DeleteMeetingAttachment = 42,
        [Description("Update Meeting Recipient")]
        UpdateMeetingRecipient = 43,
        [Description("Update Meeting")]
        UpdateMeeting = 44,
        [Description("Delete Meeting")]
        DeleteMeeting = 45,
        [Description("Add Meeting Recurrence")]
        AddMeetingRecurrence = 46,
        [Description("Delete Meeting Recurrence")]
        DeleteMeetingRecurrence = 47,
        [Description("Add Agenda")]
        AddAgenda = 48,
        [Description("Delete Agenda")]
        DeleteAgenda = 49,
        [Description("Update Agenda")]
        UpdateAgenda = 50,
        [Description("Add Topics")]
        AddTopics = 51,
        [Description("Delete Topics")]
        DeleteTopics = 52,
        [Description("Update Topics")]
        UpdateTopics = 53,
        [Description("Add Meeting Topics")]
        AddMeetingTopics = 54,
        [Description("Delete Meeting Topics")]
        DeleteMeetingTopics = 55,
        [Description("Update Meeting Topics")]
        UpdateMeetingTopics = 56,
        [Description("Add Meeting Response")]
        AddMeetingResponse = 57,
        [Description("Update Meeting Response")]
        UpdateMeetingResponse = 58,
        [Description("Update Meeting Notification Status")]
        UpdateMeetingNotificationStatus = 59,
        [Description("Cancel Meeting")]
        CancelMeeting = 60,
        [Description("Add Task")]
        AddTask = 61,
        [Description("Update Task")]
        UpdateTask = 62,
        [Description("Delete Task")]
        DeleteTask = 63,
        [Description("Add Communication")]
        AddCommunication = 64,
        [Description("Update Communication")]
        UpdateCommunication = 65,
        [Description("Delete Communication")]
        DeleteCommunication = 66,
        [Description("Add Communication Recipient")]
        AddCommunicationRecipient = 67,
        [Description("Update Communication Recipient")]
        UpdateCommunicationRecipient = 68,
        [Description("Delete Communication Recipient")]
        DeleteCommunicationRecipient = 69,
        [Description("Add Communication Attachment")]
        AddCommunicationAttachment = 70,
        [Description("Update Communication Attachment")]
        UpdateCommunicationAttachment = 71,
        [Description("Delete Communication Attachment")]
        DeleteCommunicationAttachment = 72,
        [Description("Add Communication Response")]
        AddCommunicationResponse = 73,
        [Description("Update Communication Response")]
        UpdateCommunicationResponse = 74,
        [Description("Delete Communication Response")]
        DeleteCommunicationResponse = 75,
        [Description("Add Communication Response Recipient")]
        AddCommunicationResponseRecipient = 76,
        [Description("Delete Communication Response Recipient")]
        DeleteCommunicationResponseRecipient = 77,
        [Description("Update Communication Notification Status")]
        UpdateCommunicationNotificationStatus = 78,
        [Description("Update Communication Read Flag")]
        UpdateCommunicationReadFlag = 79,
        [Description("Create User Message")]
        CreateUserMessage = 80,
        [Description("Update User Message")]
        UpdateUserMessage = 81,
        [Description("Update User Message Read Flag")]
        UpdateUserMessageReadFlag = 82,
        [Description("Delete User Message")]
        DeleteUserMessage = 83,
        [Description("Add User Message Recipient")]
        AddUserMessageRecipient = 84,
        [Description("Delete User Message Recipient")]
        DeleteUserMessageRecipient = 85,
        [Description("Subscribe Partner Channel")]
        SubscribePartnerChannel = 86,
        [Description("UnSubscribe Partner Channel")]
        UnSubscribePartnerChannel = 87,
        [Description("Register Subscribed Partner Channel")]
        RegisterSubscribedPartnerChannel = 88,
        [Description("UnRegister Subscribed Partner Channel")]
        UnRegisterSubscribedPartnerChannel = 89,
        [Description("Add Document Draft")]
        AddDocumentDraft = 90,
        [Description("Update Document Draft")]
        UpdateDocumentDraft = 91,
        [Description("Delete Document Draft")]
        DeleteDocumentDraft = 92,
        [Description("Create Project")]
        CreateProject = 93,
        [Description("Update Project")]
        UpdateProject = 94,
        [Description("Delete Project")]
        DeleteProject = 95,
        [Description("Add Project Response")]
        AddProjectResponse = 96,
        [Description("Update Project Response")]
        UpdateProjectResponse = 97,
        [Description("Add To Project Fav")]
        AddToProjectFav = 98,
        [Description("Remove From Project Fav")]
        RemoveFromProjectFav = 99,
        /// <summary>
        /// The label here is "File Checked out" while the name is UpdateCheckoutStatus. Its related
        /// members, UpdateCheckinStatus (196) and UpdateUndoCheckout (197), sit nearly a hundred
        /// values later, so these states are not contiguous and cannot be tested with a single
        /// numeric range.
        /// </summary>
        [Description("File Checked out")]
        UpdateCheckoutStatus = 100,
        [Description("Add Project Albumn")]
        AddProjectAlbumn = 101,
        [Description("Update Project Albumn")]
        UpdateProjectAlbumn = 102,
        [Description("Move Project Albumn")]
        MoveProjectAlbumn = 103,
        [Description("Add Project Albumn Folder")]
        AddProjectAlbumnFolder = 104,
        [Description("Update Project Albumn Folder")]
        UpdateProjectAlbumnFolder = 105,
        [Description("Move Project Albumn Folder")]
        MoveProjectAlbumnFolder = 106,
        [Description("Delete Project Albumn Folder")]
        DeleteProjectAlbumnFolder = 107,
        [Description("Add Project Albumn Image")]
        AddProjectAlbumnImage = 108,
        [Description("Update Project Albumn Image")]
        UpdateProjectAlbumnImage = 109,
        [Description("Delete Project Albumn Image")]
        DeleteProjectAlbumnImage = 110,
        [Description("Add Project Team")]
        AddProjectTeam = 111,
        [Description("Update Project Team")]
        UpdateProjectTeam = 112,
        [Description("Delete Project Team")]
        DeleteProjectTeam = 113,
        [Description("Add Project Team Member")]
        AddProjectTeamMember = 114,
        [Description("Update Project Team Member")]
        UpdateProjectTeamMember = 115,
        [Description("Delete Project Team Member")]
        DeleteProjectTeamMember = 116,
        [Description("Add Folder")]
        AddFolder = 117,
        [Description("Update Folder")]
        UpdateFolder = 118,
        [Description("Move Folder")]
        MoveFolder = 119,
        [Description("Delete Folder")]
        DeleteFolder = 120,
        [Description("Add File")]
        AddFile = 121,
        [Description("Update File")]
        UpdateFile = 122,
        [Description("Upload File")]
        UploadFile = 123,
        [Description("Download File")]
        DownloadFile = 124,
        [Description("Move File")]
        MoveFile = 125,
        [Description("Delete File")]
        DeleteFile = 126,
        [Description("Add File Revision")]
        AddFileRevision = 127,
        [Description("Send Checkout User Message")]
        SendCheckoutUserMessage = 128,
        [Description("Add Alert Setting")]
        AddAlertSetting = 129,
        [Description("Delete Alert Setting")]
        DeleteAlertSetting = 130,
        [Description("Add Document Package")]
        AddDocumentPackage = 131,
        [Description("Update Document Package")]
        UpdateDocumentPackage = 132,
        [Description("Delete Document Package")]
        DeleteDocumentPackage = 133,
        [Description("Add Document Package Item")]
        AddDocumentPackageItem = 134,
        [Description("Delete Document Package Item")]
        DeleteDocumentPackageItem = 135,
        [Description("Update Document Package Item")]
        UpdateDocumentPackageItem = 136,
        [Description("Add Document Package Item Attachment")]
        AddDocumentPackageItemAttachment = 137,
        [Description("Delete Document Package Item Attachment")]
        DeleteDocumentPackageItemAttachment = 138,
        [Description("Update Document Package Item Attachment")]
        UpdateDocumentPackageItemAttachment = 139,
        [Description("Add Contact")]
        AddConatct = 140,
        [Description("Delete Contact")]
        DeleteConatct = 141,
        [Description("Add Group")]
        AddGroup = 142,
        [Description("Delete Group")]
        DeleteGroup = 143,
        [Description("Update Group")]
        UpdateGroup = 144,
        [Description("Add Contact To Group")]
        AddContactToGroup = 145,
        [Description("Delete Contact From Group")]
        DeleteContactFromGroup = 146,
        [Description("Link Contact")]
        LinkContact = 147,
        [Description("Add User")]
        AddUser = 148,
        [Description("Delete User")]
        DeleteUser = 149,
        [Description("Add Task Assignee")]
        AddTaskAssignee = 150,
        [Description("Delete Task Assignee")]
        DeleteTaskAssignee = 151,
        [Description("Add User Holiday")]
        AddUserHoliday = 152,
        [Description("Update User Holiday")]
        UpdateUserHoliday = 153,
        [Description("Delete User Holiday")]
        DeleteUserHoliday = 154,
        [Description("Add User Sponsor Info")]
        AddUserSponsorInfo = 155,
        [Description("Update User Sponsor Info")]
        UpdateUserSponsorInfo = 156,
        [Description("Add or Update Account Approval Activity")]
        AddOrUpdateAccountApprovalActivity = 157,
        [Description("Create Account Package")]
        CreateAccountPackage= 158,
        [Description("Modify Account Package")]
        ModifyAccountPackage = 159,
        [Description("Create Account Package Item")]
        CreateAccountPackageItem = 160,
        [Description("Modify Account Package Item")]
        ModifyAccountPackageItem = 161,
        [Description("Add Package To Account")]
        AddPackageToAccount = 162,
        [Description("Update Attached Account Package")]
        UpdateAttachedAccountPackage = 163,
        [Description("Delete Package From Account")]
        DeletePackageFromAccount = 164,
        [Description("Update Attached Account Package Expiry")]
        UpdateAttachedAccountPackageExpiry = 165,
        [Description("Update Attached Account Package Discount")]
        UpdateAttachedAccountPackageDiscount = 166,
        [Description("Create Account Product")]
        CreateAccountProduct = 167,
        [Description("Update Account Product")]
        UpdateAccountProduct = 168,
        [Description("Delete Account Product")]
        DeleteAccountProduct = 169,
        [Description("Add Product To Account")]
        AddProductToAccount = 170,
        [Description("Delete Product From Account")]
        DeleteProductFromAccount = 171,
        [Description("Add Account Product To Package")]
        AddAccountProductToPackage = 172,
        [Description("Delete Account Product From Package")]
        DeleteAccountProductFromPackage = 173,
        [Description("Add Account Subscription")]
        AddAccountSubscription = 174,
        [Description("Update Account Subscription")]
        UpdateAccountSubscription = 175,
        [Description("Delete Account Subscription")]
        DeleteAccountSubscription = 176,
        [Description("Add Product To Account Subscription")]
        AddProductToAccountSubscription = 177,
        [Description("Update Product Of Account Subscription")]
        UpdateProductOfAccountSubscription = 178,
        [Description("Delete Product From Account Subscription")]
        DeleteProductFromAccountSubscription = 179,
        [Description("Add Package To Account Subscription")]
        AddPackageToAccountSubscription = 180,
        [Description("Update Package Of Account Subscription")]
        UpdatePackageOfAccountSubscription = 181,
        [Description("Add Package Details Of Account Subscription")]
        AddPackageDetailsOfAccountSubscription = 182,
        [Description("Create User Transaction")]
        CreateUserTransaction = 183,
        [Description("Update User Transaction")]
        UpdateUserTransaction = 184,
        /// <summary>
        /// This label is "CreateInvoice" with no space, the same as the member name. So for
        /// CreateInvoice (185), as for Registration (14) and FolderLink (204), the description and
        /// ToString yield identical text.
        /// </summary>
        [Description("CreateInvoice")]
        CreateInvoice = 185,
        [Description("Create Order Cart")]
        CreateOrderCart = 186,
        [Description("Update Order Cart")]
        UpdateOrderCart = 187,
        [Description("Create Temp Order")]
        CreateTempOrder = 188,
        [Description("Update Temp Order")]
        UpdateTempOrder = 189,
        [Description("Update Order Transaction")]
        UpdateOrderTransaction = 190,
        [Description("Open Project")]
        OpenProject = 191,
        [Description("View Project File")]
        ViewProjectFile = 192,
        [Description("User Logged In")]
        Login = 193,
        [Description("User Logged Out")]
        LogOut = 194,
        [Description("User Logged In Failed")]
        LoginFailed = 195,
        [Description("File Checked in")]
        UpdateCheckinStatus = 196,
        [Description("Undo Checkeout")]
        UpdateUndoCheckout = 197,
        [Description("User enters a project")]
        EnterProject = 198,
        [Description("User leaves a project")]
        LeavesProject = 199,
        [Description("Link Project")]
        LinkProject = 200,
        [Description("Export Project")]
        ExportProject = 201,
        [Description("Share Folder Item")]
        ShareFolderItem = 202,
        [Description("Share DropFiles")]
        ShareDropFiles = 203,
        [Description("FolderLink")]
        FolderLink = 204,
        [Description("Create Shortcut File")]
        CreateShortcutFile = 205,
        [Description("Markup Created")]
        NewMarkup = 206,
        [Description("Markup Modified")]
        UpdateMarkup = 207,
        [Description("Markup Deleted")]
        DeleteMarkup = 208,
        [Description("Download folder")]
        DownloadFolder = 209,
        [Description("Extend project date expiry")]
        ExtendDateProject=210,
        [Description("Print order")]
        PrintOrder = 211,
        [Description("Accessed project")]
        AccessProject = 212,
        /// <summary>
        /// The RENTANO album and photo members (213 to 221, plus 246 and 247) have labels without
        /// that word, such as "Add Album" and "Add Photo". The project album members from 101 to
        /// 110 have labels containing "Project Albumn". Code that tells the two groups apart by
        /// label therefore relies on that text rather than on a shared prefix.
        /// </summary>
        [Description("Add Album")]
        AddRENTANOProjectAlbum=213,
        [Description("Update Album")]
        UpdateRENTANOProjectAlbum=214,
        [Description("Move Album")]
        MoveRENTANOProjectAlbum=215,
        [Description("Delete Album")]
        DeleteRENTANOProjectAlbum=216,
        [Description("Download Album")]
        DownloadRENTANOProjectAlbum=217,
        [Description("Add Photo")]
        AddRENTANOProjectAlbumImage=218,
        [Description("Update Photo")]
        UpdateRENTANOProjectAlbumImage=219,
        [Description("Delete Photo")]
        DeleteRENTANOProjectAlbumImage=220,
        [Description("Download Photo")]
        DownloadRENTANOProjectAlbumImage=221,
        /// <summary>
        /// SendLinkRENTANOProjectAlbumImage (246), SendLinkRENTANOProjectAlbum (247), ViewPhoto
        /// (280) and ViewAlbumPhoto (281) sit with the album members, though their numbers are far
        /// above their neighbours. 222 is skipped, and numbering resumes at 223 with RFICreated.
        /// Because each value is explicit, moving these lines changes nothing, but picking a new
        /// number by looking only at nearby lines would collide with these.
        /// </summary>
        [Description("Send Link Photo")]
        SendLinkRENTANOProjectAlbumImage=246,
        [Description("Send Link Album")]
        SendLinkRENTANOProjectAlbum=247,
        [Description("View Photo")]
        ViewPhoto=280,
        [Description("View Album Photo")]
        ViewAlbumPhoto=281,
        [Description("RFI created")]
        RFICreated = 223,
        [Description("RFI modified")]
        RFIModified = 224,
        [Description("RFI draft created")]
        RFIDraftCreated = 225,
        [Description("RFI draft modified")]
        RFIDraftModified = 226,
        [Description("RFI draft deleted")]
        RFIDraftDeleted = 227,
        [Description("RFI forwarded")]
        RFIForwarded = 228,
        [Description("RFI reopened")]
        RFIReopened = 229,
        [Description("RFI made void")]
        RFIVoid = 230,
        [Description("RFI closed")]
        RFIClosed = 231,
        [Description("RFI rejected")]
        RFIRejected = 232,
        [Description("RFI commented")]
        RFICommented = 233,
        /// <summary>
        /// PunchCommented takes 282 and sits between RFICommented (233) and RFIAnswered (234). The
        /// RFI members from RFICreated to RFIAnswered fill 223 to 234 without a break. The punch
        /// members are scattered over 235, 236, 243 to 245, 282 and 320.
        /// </summary>
        [Description("Punch commented")]
        PunchCommented = 282,
        [Description("RFI answered")]
        RFIAnswered = 234,
        [Description("PUNCH created")]
        PunchCreated = 235,
        [Description("PUNCH modified")]
        PunchModified = 236,
        [Description("Photo annotation created")]
        NewPhotoAnnotation = 237,
        [Description("Photo annotation modified")]
        UpdatePhotoAnnotation = 238,
        [Description("Photo annotation deleted")]
        DeletePhotoAnnotation = 239,
        [Description("RFI annotation created")]
        NewRFIAnnotation = 240,
        [Description("RFI annotation modified")]
        UpdateRFIAnnotation = 241,
        [Description("RFI annotation deleted")]
        DeleteRFIAnnotation = 242,
        [Description("PUNCH annotation created")]
        NewPunchAnnotation = 243,
        [Description("PUNCH annotation modified")]
        UpdatePunchAnnotation = 244,
        [Description("PUNCH annotation deleted")]
        DeletePunchAnnotation = 245,
        [Description("Download Multi Photo")]
        DownloadMultiPhoto=248,
        /// <summary>
        /// The label for ProjectRollName (271) is "Update Project Permission". Name and label share
        /// no words, so code that shows or searches activities by label must use the description
        /// text.
        /// </summary>
        [Description("Update Project Permission")]
        ProjectRollName=271,
        /// <summary>
        /// AcceptSharedProject (283) and DeclineSharedProject (284) are distinct from the
        /// folder-level AcceptSharedFolder (296) and DeclineSharedFolder (297), which appear
        /// further down.
        /// </summary>
        [Description("Accept Shared Project")]
        AcceptSharedProject=283,
        [Description("Decline Shared Project")]
        DeclineSharedProject=284,

        /// <summary>
        /// ChangeProjectShareExpiryDate holds 292 with the label "Change Project Expiry Date".
        /// ChangeProjectExpiryDate, further down, carries the same number and the same label, so
        /// the two names denote one value.
        /// </summary>
        [Description("Change Project Expiry Date")]
        ChangeProjectShareExpiryDate = 292,
        [Description("Delete Project Share")]
        DeleteProjectShare = 293,
        [Description("Change Project Permission and BillingOption")]
        ChangeProjectSharePermissionAndBillingOption = 294,
        [Description("Change Folder Permission and BillingOption")]
        ChangeFolderSharePermissionAndBillingOption = 295,
        [Description("Accept Shared Folder")]
        AcceptSharedFolder = 296,
        [Description("Decline Shared Folder")]
        DeclineSharedFolder = 297,
        [Description("Delete Folder Share")]
        DeleteFolderShare = 298,
        /// <summary>
        /// Because this member repeats 292, ChangeProjectExpiryDate == ChangeProjectShareExpiryDate
        /// is true. A switch cannot have case labels for both, and ToString or Enum.GetName on 292
        /// returns one of the two names with no defined choice between them. Both fields carry the
        /// same Description, so a label lookup through either name gives "Change Project Expiry
        /// Date".
        /// </summary>
        [Description("Change Project Expiry Date")]
        ChangeProjectExpiryDate = 292,
        /// <summary>
        /// The submittal members take consecutive values from 299 to 305, in the order created,
        /// submitted, reviewed, approved, rejected, reassigned and resubmitted. Deletion and
        /// renaming of submittals sit separately at 321 and 322.
        /// </summary>
        [Description("Submittal Created")]
        CreateSubmittal = 299,
        [Description("Submittal Submitted")]
        SubmitSubmittal = 300,
        [Description("Submittal Reviewed")]
        ReviewSubmittal = 301,
        [Description("Submittal Approved")]
        ApproveSubmittal = 302,
        [Description("Submittal Rejected")]
        RejectSubmittal = 303,
        [Description("Submittal Reassigned")]
        ReassignSubmittal = 304,
        [Description("Submittal Resubmitted")]
        ResubmitSubmittal = 305,
        /// <summary>
        /// MoveDocument (306) is a separate value from MoveFile (125) and MoveFolder (119), with
        /// its own label "Move Document".
        /// </summary>
        [Description("Move Document")]
        MoveDocument=306,
        /// <summary>
        /// Deletion and renaming of RFIs, punch items and submittals share the block from 319 to
        /// 323. The values from 307 to 318 are not assigned.
        /// </summary>
        [Description("RFI deleted")]
        RFIDeleted = 319,
        [Description("Punch deleted")]
        PunchDeleted = 320,
        [Description("Submittal deleted")]
        DeleteSubmittal = 321,
        [Description("Submittal renamed")]
        UpdateSubmittalNameNumber = 322,
        [Description("RFI renamed")]
        UpdateRFISubject = 323,
        /// <summary>
        /// ProjectOwnershipChange holds 324, the highest explicit value. The three members after it
        /// have no initializer, so each takes one more than the member before it. Changing 324, or
        /// adding a member between this line and ALL, shifts ALL, WebApp and Latest to other
        /// numbers.
        /// </summary>
        [Description("Project Ownership Change")]
        ProjectOwnershipChange=324,
        // Which activities an activity list or export asks for (its actType).
        ALL,
        /// <summary>
        /// WebApp has no initializer, so it is ALL + 1: ALL is 325 (324 + 1) and WebApp is 326. It
        /// has no Description, so a label lookup on it finds no attribute.
        /// </summary>
        WebApp,
        /// <summary>
        /// Latest is 327 (326 + 1). Like ALL and WebApp, it carries no Description, so code that
        /// builds labels from the attribute needs its own text or a fallback for these three
        /// members.
        /// </summary>
        Latest
    }
}
