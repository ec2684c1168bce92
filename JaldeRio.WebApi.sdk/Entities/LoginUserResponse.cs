using System;
using System.Net;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// The answer to a sign-in (password, PIN, SSO): the user's settings, or why it failed.
    /// </summary>
    [Serializable]
    public class LoginUserResponse : ResponseBase
    {
        public string TokenKey { get; set; }

        public string ProjectCustomTerm { get; set; }

        public string ProjectCustomTermPlural { get; set; }

        /// <summary>
        /// A plain int; its values are not defined here.
        /// </summary>
        public int AuthSecurityMode { get; set; }

        /// <summary>
        /// Unset, it holds 0, which HttpStatusCode does not name.
        /// </summary>
        public HttpStatusCode HttpStatusCode { get; set; }

        /// <summary>
        /// Counts down separately from RemainingPINAttemptCount; each tracks its own kind of
        /// sign-in.
        /// </summary>
        public int RemainingLoginAttemptCount { get; set; }

        public int RemainingPINAttemptCount { get; set; }
    }

    /// <summary>
    /// Where a single sign-on user signs in and where the SAML response goes.
    /// </summary>
    [Serializable]
    public class SSOClientDetailsResponse : ResponseBase
    {
        public string SigninRequestURL { get; set; }

        public string SamlResponseURL { get; set; }
    }

    /// <summary>
    /// Raised when the service refuses the client's address.
    /// </summary>
    public class OutofIPEventArgs : EventArgs
    {
        /// <summary>
        /// Settable by anyone, so the raiser fills it before the event goes out.
        /// </summary>
        public string DisplayMessage { get; set; }
    }

    /// <summary>
    /// The account and project that receive the client's log zip.
    /// </summary>
    [Serializable]
    public class LogZipInfo
    {
        /// <summary>
        /// IDs are strings here, unlike the int IDs elsewhere.
        /// </summary>
        public string PWAccountID { get; set; }

        public string PINProjectID { get; set; }
    }

    /// <summary>
    /// The names under which an account's storage information is handed on.
    /// </summary>
    public class S3Info
    {
        /// <summary>
        /// Each getter returns its own name as a fixed string, not a stored value; use it as a key.
        /// </summary>
        public string S3BucketName
        {
            get { return "S3BucketName"; }
        }

        public string S3RootPath
        {
            get { return "S3RootPath"; }
        }
    }
}
