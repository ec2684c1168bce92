using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side CreatedByInfo.cs
    /// </summary>
    [Serializable]
    public class CreatedByInfo
    {
        /// <summary>
        /// RevisedByInfo and CheckedByInfo have this same property set; keep the three types in
        /// step when one changes.
        /// </summary>
        public int PWUserID { get; set; }
        public int PWAccountID { get; set; }
        public int PWContactID { get; set; }
        /// <summary>
        /// Name parts are separate strings, and any of them may be null.
        /// </summary>
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
    }
}
