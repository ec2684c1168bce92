/*
 * Serializable data carriers for accounts, teams, clients, user options and searches, preferences,
 * feedback, role privileges, authorized IPs, password policy, application settings, storage file
 * attributes and support links. The file also declares ResponseBase-derived wrappers that each add
 * one payload, or none, to a call's status.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class Account
    {
    }

    [Serializable]
    public class AccountTeam
    {
    }

    [Serializable]
    public class ClientInfo
    {
    }

    [Serializable]
    public class UserInfoOpt
    {
    }

    [Serializable]
    public class UserSearchCriteria
    {
    }

    [Serializable]
    public class UserPreferenceOption
    {
    }

    /// <summary>
    /// A user's feedback on a module.
    /// </summary>
    [Serializable]
    public class UserFeedback : ResponseBase
    {
        /// <summary>
        /// Because UserFeedback derives from ResponseBase, one object carries both the feedback's
        /// module key and a call's status fields.
        /// </summary>
        public string ModuleKey { get; set; }
    }

    [Serializable]
    public class FeedBackSend
    {
    }

    /// <summary>
    /// A privilege of a user role.
    /// </summary>
    [Serializable]
    public class RolePrivilegeInfo
    {
        /// <summary>
        /// UserRoleID is a short while UserPrivilegeID is an int, so role ids must fit the range
        /// -32768 to 32767.
        /// </summary>
        public short UserRoleID { get; set; }

        public int UserPrivilegeID { get; set; }
    }

    [Serializable]
    public class AuthorizedIP
    {
    }

    [Serializable]
    public class PasswordPolicy
    {
    }

    /// <summary>
    /// The application settings that the service keeps encrypted.
    /// </summary>
    [Serializable]
    public class AppUIConfig
    {
        public string AWSAppIDForKloudless { get; set; }
    }

    [Serializable]
    public class S3FileAttribute
    {
    }

    [Serializable]
    public class SupportLinkDetails
    {
    }

    [Serializable]
    public class SupportLinkEntity
    {
    }

    [Serializable]
    public class SupportClientUserMap
    {
    }

    public class UserPreferenceResponse : ResponseBase
    {
        public List<UserPreferenceOption> UserPreference { get; set; }
    }

    /// <summary>
    /// It adds nothing to ResponseBase, so a preference save is reported through the inherited
    /// status alone.
    /// </summary>
    public class UserPreferenceSaveResponse : ResponseBase
    {
    }

    public class UserRoleResponse : ResponseBase
    {
        public int RoleID { get; set; }
    }

    public class UserSystemMapResponse : ResponseBase
    {
        /// <summary>
        /// The mapping items come back as an array, unlike the List payloads of the neighbouring
        /// responses.
        /// </summary>
        public UserSystemMapItem[] items { get; set; }
    }

    public class AuthorizedIPRespose : ResponseBase
    {
        /// <summary>
        /// Despite its name, the property holds a single AuthorizedIP object, not a collection.
        /// </summary>
        public AuthorizedIP AuthorizedIPList { get; set; }
    }

    public class ProductPermissionResponse : ResponseBase
    {
        public PackagePermission Permission { get; set; }
    }
}
