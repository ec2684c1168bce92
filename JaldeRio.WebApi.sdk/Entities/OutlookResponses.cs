/*
 * Response types for mail-message calls, each adding one payload to the status and error it
 * inherits from ResponseBase. OutlookMessage, OutlookMessageRecipients and OutlookZipObject are
 * serializable classes with no members.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class OutlookMessage
    {
    }

    [Serializable]
    public class OutlookMessageRecipients
    {
    }

    [Serializable]
    public class OutlookZipObject
    {
    }

    public class OutlookMessagesResponse : ResponseBase
    {
        /// <summary>
        /// Nothing initializes this list, so it stays null until set.
        /// </summary>
        public List<OutlookMessage> Messages { get; set; }

        public int TotalItemCount { get; set; }
    }

    public class OutlookMessageResponse : ResponseBase
    {
        public OutlookMessage Message { get; set; }
    }

    public class OutlookMessageDownloadURLResponse : ResponseBase
    {
        public string MessageURL { get; set; }
    }

    public class OutlookDefaultMailCheckResponse : ResponseBase
    {
        public int ProjectCount { get; set; }
    }

    public class DeleteOutlookMessageResponse : ResponseBase
    {
        public int DeleteStatus { get; set; }
    }

    public class DownloadMultiOutlookMessageResponse : ResponseBase
    {
        public int ObjectId { get; set; }
    }

    public class OutlookMessageZipStatusResponse : ResponseBase
    {
        public OutlookZipObject ZipObject { get; set; }
    }

    public class OutlookRecepentListResponse : ResponseBase
    {
        /// <summary>
        /// Like Messages, this list starts null because no initializer or constructor sets it.
        /// </summary>
        public List<OutlookMessageRecipients> OutlookRecepents { get; set; }
    }
}
