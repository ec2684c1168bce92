using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// The storage bucket of an account.
    /// </summary>
    [Serializable]
    public class AccountBucketMap
    {
        public string BucketName { get; set; }

        public string RootPath { get; set; }
    }

    /// <summary>
    /// AccountBucketMap as the service sends it: its JSON, encrypted.
    /// </summary>
    [Serializable]
    public class AccountBucketMapEncrypted
    {
        /// <summary>
        /// Decrypting this and deserializing the JSON gives an AccountBucketMap.
        /// </summary>
        public string EncryptAccountBucketInfo { get; set; }
    }

    /// <summary>
    /// The settings the service shares with its clients (file chunk service, buffers, timeouts).
    /// </summary>
    [Serializable]
    public class SharedAppSettings
    {
        public KeyValuePair<string, string> AWSAccessKeys { get; set; }

        public string AccountNeutralS3BucketName { get; set; }

        public string FileChunkServiceEndpoint { get; set; }

        public string FileChunkServiceGetChunkInfoCmd { get; set; }

        public string PreSignedURLGenerationCmd { get; set; }

        public int DownloadBufferSize { get; set; }

        public int FileSystemTimeOutInMS { get; set; }

        public int MaxDurationInMinuteAfterLastFileAccessForDelete { get; set; }

        public int UploadBufferSize { get; set; }

        public int WaitDurationBeforeRetryUploadOrDownloadInMs { get; set; }
    }

    /// <summary>
    /// SharedAppSettings as the service sends them: each value encrypted.
    /// </summary>
    [Serializable]
    public class SharedAppSettingsEncrypted
    {
        /// <summary>
        /// Nullable, unlike in SharedAppSettings, so an absent pair stays distinct from a pair with
        /// null parts.
        /// </summary>
        public KeyValuePair<string, string>? AWSAccessKeys { get; set; }

        public string AccountNeutralS3BucketName { get; set; }

        public string FileChunkServiceEndpoint { get; set; }

        public string FileChunkServiceGetChunkInfoCmd { get; set; }

        public string PreSignedURLGenerationCmd { get; set; }

        /// <summary>
        /// The int settings travel as encrypted strings. Each must be decrypted and parsed before
        /// it can fill SharedAppSettings, and a value that is not a number fails at that step.
        /// </summary>
        public string DownloadBufferSize { get; set; }

        public string FileSystemTimeOutInMS { get; set; }

        public string MaxDurationInMinuteAfterLastFileAccessForDelete { get; set; }

        public string UploadBufferSize { get; set; }

        public string WaitDurationBeforeRetryUploadOrDownloadInMs { get; set; }
    }

    /// <summary>
    /// An account's settings.
    /// </summary>
    [Serializable]
    public class AccountSettings
    {
    }
}
