/*
 * Two serializable classes with the same eight user fields; RevisedByInfo is the type of
 * DocumentActivity.ModifiedBy, and CheckedByInfo is a distinct type, so values must be copied
 * field by field between them.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Mirrored from server side RevisedByInfo.cs
    /// </summary>
    [Serializable]
    public class RevisedByInfo
    {
        /// <summary>
        /// Unset integer IDs read as 0, and unset names or email read as null.
        /// </summary>
        public int PWUserID { get; set; }
        public int PWAccountID { get; set; }
        public int PWContactID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>
    /// Mirrored from server side CheckedByInfo.cs
    /// </summary>
    [Serializable]
    public class CheckedByInfo
    {
        public int PWUserID { get; set; }
        public int PWAccountID { get; set; }
        public int PWContactID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
    }
}
