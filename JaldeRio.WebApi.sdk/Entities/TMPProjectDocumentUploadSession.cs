/*
 * Summarises one upload session: its SessionID is the key shared by TMPProjectDocumentUpload and
 * TMPProjectDocument rows, and it carries completion progress, publishing choices, counts and the
 * creating user's name. UpdateZipInfoResponse adds no members of its own and only reuses what
 * ResponseBase provides.
 */
using System;


namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class TMPProjectDocumentUploadSession
    {
        #region Public Properties

        public long SessionID { get; set; }
        public String SessionName { get; set; }
        public Int32 PINProjectID { get; set; }
        /// <summary>
        /// Decimal percentage of completion, kept apart from the integer CompletionStatus and
        /// SessionStatus codes.
        /// </summary>
        public decimal CompletionPercent { get; set; }
        public Int32 CompletionStatus { get; set; }
        public String Remarks { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        /// <summary>
        /// Same type as UserChoice on TMPProjectDocumentUpload, while PublishingOption holds a
        /// separate integer.
        /// </summary>
        public PublishOptions userChocie { get; set; }
        public Int32 DocumentCount{ get; set; }
        public String FirstName { get; set; }
        public string LastName { get; set; }
        public int TotalPublishPending { get; set; }
        public int ProjectFolderID { get; set; }
        public int PublishingOption { get; set; }
        public int IsSkiped { get; set; }
        public int SessionStatus { get; set; }
        public int SheetCount { get; set; }
        public string ProjectName { get; set; }

        public int AccessibilityType { get; set; }
        public bool IsPasswordProtected { get; set; }   
        public UserNotificationStatus NotificationStatus { get; set; }
        public int TotalPagesCount { get; set; }
        public Int32 CreateBy { get; set; }
        public Int32 ModifyBy { get; set; }
        public String FolderName { get; set; }
        #endregion
    }

    [Serializable]
    public class UpdateZipInfoResponse : ResponseBase
    {
   
    }
}
