using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// A user of the service.
    /// </summary>
    [Serializable]
    public class User
    {
        public int PWUserID { get; set; }

        public int PWAccountID { get; set; }

        public int PWContactID { get; set; }

        public string UserName { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string ContactIdentifier { get; set; }
    }

    /// <summary>
    /// A user as a project names it (its owner).
    /// </summary>
    [Serializable]
    public class UserInfo : User
    {
        /// <summary>
        /// Serialized together with the other fields whenever a UserInfo is.
        /// </summary>
        public string Password { get; set; }

        public bool isGuestUser { get; set; }
    }

    /// <summary>
    /// The signed-in user's details.
    /// </summary>
    [Serializable]
    public class UserDetails : User
    {
        public string ServerToken { get; set; }

        /// <summary>
        /// A separate User held inside a type that already derives from User, so its fields and the
        /// inherited ones are independent values.
        /// </summary>
        public User CurrentUser { get; set; }

        public ContactDetails contact { get; set; }
    }
}
