using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// A notice (outage, announcement, upgrade) shown to the users of an application.
    /// </summary>
    [Serializable]
    public class AppNotice
    {
        public int NoticeID { get; set; }

        /// <summary>
        /// Kept next to NoticeID as a separate property; nothing here keeps the two in step.
        /// </summary>
        public string EncryptedNoticeID { get; set; }

        public AppType AppType { get; set; }

        /// <summary>
        /// Text form of AppType, set on its own, so it can disagree with AppType if only one of
        /// them is filled.
        /// </summary>
        public string ApplicationTypeDescription { get; set; }

        public AppNoticeType NoticeType { get; set; }

        public string NoticeTypeDescription { get; set; }
    }

    /// <summary>
    /// A user's answer to a notice.
    /// </summary>
    [Serializable]
    public class AppNoticeUserResponse
    {
        public int UserResponseID { get; set; }
    }

    /// <summary>
    /// Carries a list of notices together with the PageRange they came with.
    /// </summary>
    public class AppNoticeListResponse : ResponseBase
    {
        public AppNotice[] AppNotices { get; set; }

        public PageRange PageRange { get; set; }
    }

    public class AppNoticeDetailsResponse : ResponseBase
    {
        public AppNotice AppNotice { get; set; }
    }

    public class AppNoticeUserResponseDetailsResponse : ResponseBase
    {
        public AppNoticeUserResponse AppNoticeUserResponse { get; set; }
    }
}
