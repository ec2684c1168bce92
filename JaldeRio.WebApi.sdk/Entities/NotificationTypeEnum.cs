/*
 * Kinds of notification, each tagged in its Description attribute with a short code distinct from
 * the member name, so code that stores or matches notifications by code has to read the attribute
 * rather than call ToString. Numbers are set explicitly and skip 35 and 52 to 60, so a new member
 * needs a number not already used.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum NotificationTypeEnum
    {
        /// <summary>
        /// Every code in this list is distinct, so a lookup from code back to member finds at most
        /// one match; in the block from 1 to 51 most codes are three capital letters, e.g.
        /// TeamInclusion carries TMI.
        /// </summary>
        [Description("TMI")]
        TeamInclusion = 1,
        [Description("REG")]
        Registration = 2,
        [Description("FPW")]
        ForgetPassword = 3,
        [Description("PFC")]
        ProfileChange = 4,
        [Description("TSK")]
        Task =5,
        [Description("EVT")]
        Event = 6,
        [Description("MET")]
        Meeting = 7,
        [Description("RFF")]
        RFI_FAQ = 8,
        [Description("MSG")]
        Message = 9,
        [Description("ALS")]
        AlertService =10,
        [Description("PUA")]
        PromoteUser= 11,
        [Description("DCM")]
        DocumentCommunication = 12,
        [Description("MRS")]
        MeetingResponse = 13,
        [Description("ATS")]
        AccountApproveToSalesTeam=14,
        [Description("ASC")]
        AccountStatusChange=15,
        [Description("TIO")]
        TeamInclusionOwner=16,
        [Description("TIR")]
        TeamInclusionResponse =17,
        [Description("TSD")]
        TaskDeletion =18,
        [Description("MED")]
        MeetingDeletion =19,
        [Description("DBX")]
        InviteDropbox = 20,
        [Description("UMA")]
        UserMessageArchival = 21,

        [Description("CIS")]
        ShareCabinetItem=22,
        [Description("CIC")]
        CabinetItemComment=23,
        [Description("AXP")]
        AccountExpiry=24,

        [Description("SAC")]
        SubscribeAccount=25,
        [Description("SBC")]
        AccountSubscribeChange=26,
        [Description("MDU")]
        DeleteUser=27,
        [Description("LEU")]
        LinkedWithExistingUser=28,
        [Description("DPR")]
        DeleteProject=29,

        /// <summary>
        /// TrialExpiryReminder (30, code TER) and the later reminder member at 87 (code SSCTER) are
        /// separate values with separate codes, so choosing one decides which code is attached.
        /// </summary>
        [Description("TER")]
        TrialExpiryReminder=30,
        [Description("SER")]
        SubscriptionExpiryReminder=31,
        [Description("SEX")]
        SubscriptionExpired=32,
        [Description("TEX")]
        TrialExpired = 33,
        [Description("RPR")]
        RenewalPendingReminder = 34,

        /// <summary>
        /// Numbering resumes at 36 after RenewalPendingReminder at 34, so 35 matches no member and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        [Description("UFD")]
        UploadFilesInDropbox=36,
        /// <summary>
        /// DownloadNotification here is 37, while ItemAction.DownloadNotification is 9, so a value
        /// cannot be cast between the two enums and keep its meaning.
        /// </summary>
        [Description("CND")]
        DownloadNotification = 37,

        [Description("TRE")]
        TeamUserExpiryReminder=38,
        [Description("TUE")]
        TeamUserExpired=39,

        [Description("PRS")]
        ProjectStatusChange=40,
        [Description("PAC")]
        ProjectArchiveComplete=41,
        [Description("SPC")]
        SendArchivedProjectContent=42,
        [Description("RER")]
        RetentionExpiryReminder=43,
        [Description("RCC")]
        RetentionDocumentCleanupComplete=44,

        /// <summary>
        /// From here codes are not fixed-length: RFI's code equals its name, RFILink and
        /// SubmittalLink are whole words, and Feedback uses the member name itself.
        /// </summary>
        [Description("RFI")]
        RFI = 45,
        [Description("SUB")]
        Submittal = 46,
        /// <summary>
        /// ResetForgetPassword (47, RPW) is a separate value from ForgetPassword (3, FPW) and the
        /// prefixed variant at 62 (PWPFPW).
        /// </summary>
        [Description("RPW")]
        ResetForgetPassword=47,
        [Description("RFILink")]
        RFILink = 48,
        [Description("SubmittalLink")]
        SubmittalLink = 49,
        [Description("HUA")]
        HostUserApproval = 50,
        [Description("Feedback")]
        Feedback = 51,
       
        /// <summary>
        /// Numbering jumps from 51 to 61 here; codes starting with PWP run from 61 to 76 and appear
        /// once more at 92, whatever prefix the member name has.
        /// </summary>
        [Description("PWPREG")]
        RENTANORegistration = 61,
        [Description("PWPFPW")]
        RENTANOForgetPassword = 62,
        [Description("PWPASC")]
        RENTANOAccountStatusChange = 63,
        [Description("PWPATS")]
        RENTANOAccountApproveToAdmin = 64,
        [Description("PWPPRS")]
        RENTANOShareProject = 65,
        [Description("PWPSC")]
        RENTANOShareContact = 66,
        [Description("PWPSF")]
        RENTANOShareFolder = 67,
        [Description("PWPDF")]
        RENTANODropFiles = 68,
        [Description("PWPSFL")]
        RENTANOShareFileLink = 69,
        [Description("PWPCU")]
        RENTANOCreateUser = 70,
        [Description("PWPFTA")]
        RENTANOFileToARC = 71,
        [Description("PWPSPU")]
        RENTANOShareProjectUpdate = 72,
        [Description("PWPGPA")]
        RENTANOGuestProjectAcceptance = 73,
        [Description("PWPRER")]
        EmailToResellerOnRENTANORegistration = 74,
        [Description("PWPFF")]
        EmailOnFeedbackFormReceive = 75,
        [Description("PWPAA")]
        AccountActivationEmail =76,
        /// <summary>
        /// Codes from 77 to 106 begin with SS, except at 92, which goes back to the PWP prefix.
        /// </summary>
        [Description("SSPUR")]
        SkySitePackageUpgradeRequest = 77,
        [Description("SSLSR")]
        SkySiteLowSpaceReminder = 78,
        [Description("SSCPU")]
        SkySiteApprovePackageUpgrade = 79,
        [Description("SSCUR")]
        SkySiteUnpublishReminder = 80,
        [Description("SSCRAE")]
        ResendAccountActivationEmail = 81,
        [Description("SSCMTE")]
        SkySiteMaintenanceEmail = 82,
        [Description("SSCFUE")]
        SkySiteFeatureUpgradeEmail = 83,
        [Description("SSCATE")]
        SkySiteAnnouncementEmail = 84,
        [Description("SSCWE")]
        SkySiteWelcomeEmail= 85,
        [Description("SSCETE")]
        SkySiteExtendTrialExpiry = 86,
        [Description("SSCTER")]
        SkySiteTrialExpiryReminder = 87,
        [Description("SSCTRE")]
        SkySiteTrialExpired = 88,
        [Description("SSRFI")]
        SkySiteRFI = 89,
        [Description("SSPUNCH")]
        SkySitePunch = 90,
        [Description("SSEE")]
        SkySiteExceptionEmail = 91,
        /// <summary>
        /// This member sits at 92 among the SS-coded members, but its code uses the PWP prefix like
        /// the block from 61 to 76.
        /// </summary>
        [Description("PWPGPD")]
        RENTANOGuestProjectDecline = 92,
        [Description("SSEV")]
        SkySiteEmailVerification = 93,
        [Description("SSSPOB")]
        SkySiteShareProjectOwnerforBilling=94,
        [Description("SSSFOB")]
        SkySiteShareFolderOwnerforBilling=95,
        [Description("SSSPRA")]
        SkySiteShareProjectRecipientWithAmount = 96,
        [Description("SSSFRA")]
        SkySiteShareFolderRecipientWithAmount = 97,
        [Description("SSSE")]
        SkySiteShareEdit = 98,
        [Description("SSCVS")]
        SkySiteCardVerificationSuccess = 99,
        [Description("SSCVF")]
        SkySiteCardVerificationFailure = 100,

        /// <summary>
        /// The last block runs without gaps from 99 to 106, ending at SkySiteBillingDetails with
        /// code SSBD.
        /// </summary>
        [Description("SSCM")]
        SkySiteCardModify=101,
        [Description("SSCS")]
        SkySiteCardStop = 102,
        [Description("SSAUB")]
        SkySiteAddingUsersandBilling = 103,
        [Description("SSPDS")]
        SkySitePaymentDeductionSuccessfull = 104,
        [Description("SSPDF")]
        SkySitePaymentDeductionFailure=105,
        [Description("SSBD")]
        SkySiteBillingDetails=106

    }
}
