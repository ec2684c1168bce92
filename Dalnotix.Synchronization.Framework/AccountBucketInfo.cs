namespace Dalnotix.Synchronization.Framework
{
    /// <summary>
    ///     Account owning a container and the S3 bucket of that account (saved as JSON in the application settings)
    /// </summary>
    public sealed class AccountBucketInfo
    {
        /// <summary>
        /// The root path is empty when the account reports a single S3 value (see
        /// mapContainerToAccount).
        /// </summary>
        public AccountBucketInfo(int accountId, string s3BucketName, string s3RootPath)
        {
            AccountId = accountId;
            S3BucketName = s3BucketName;
            S3RootPath = s3RootPath;
        }

        public int AccountId { get; set; }

        public string S3BucketName { get; set; }

        public string S3RootPath { get; set; }
    }
}
