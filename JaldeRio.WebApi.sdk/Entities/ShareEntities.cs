/*
 * Serializable data carriers for sharing items with guest users: invite details, email info, share
 * history, a project's share acceptance policy and share link data. Two of the types are response
 * wrappers that add a payload to the status fields inherited from ResponseBase.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class RENTANOProjectGuestUser
    {
    }

    /// <summary>
    /// The share that a guest user is invited to.
    /// </summary>
    [Serializable]
    public class RENTANOProjectGuestUserDetials
    {
        public string ObjectLinkKey { get; set; }

        public int ShareResponseStatus { get; set; }
    }

    [Serializable]
    public class RENTANOProjectGuestUserEmailInfo
    {
    }

    [Serializable]
    public class RENTANOProjectGuestUserReturnObject
    {
    }

    [Serializable]
    public class RENTANOProjectGuestUserEmailInfoReturnObject
    {
    }

    [Serializable]
    public class RENTANOProjectSharedHistory
    {
    }

    /// <summary>
    /// A project's share acceptance policy.
    /// </summary>
    [Serializable]
    public class ShareAcceptModal
    {
        public int PWAccountID { get; set; }

        public int PINProjectID { get; set; }
    }

    /// <summary>
    /// The acceptance policy arrives under the status fields that every ResponseBase-derived answer
    /// carries.
    /// </summary>
    public class ShareAcceptModalResponse : ResponseBase
    {
        public ShareAcceptModal ShareAcceptModal { get; set; }
    }

    [Serializable]
    public class ShareLinkData
    {
    }

    /// <summary>
    /// One answer carries two payloads, the link's share details and the sender's user information,
    /// as separate properties that are filled independently.
    /// </summary>
    public class ShareLinkDataResponse : ResponseBase
    {
        public ShareLinkData ShareDetails { get; set; }

        public UserInfo Senderdetails { get; set; }
    }

    [Serializable]
    public class ShareUserDetails
    {
    }

    [Serializable]
    public class SendLinkObject
    {
    }
}
