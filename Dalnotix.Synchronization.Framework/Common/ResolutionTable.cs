/*
 * Holds the advice texts shown to the user for failed jobs, one constant per kind of failure, each
 * named after the exception it answers; the class has no logic.
 */
namespace Dalnotix.Synchronization.Framework.Common
{
    /// <summary>
    /// What the user can do about a failed job, by the exception that failed it (shown with the failure notification)
    /// </summary>
    public static class ResolutionTable
    {
        public const string FolderAlreadyExistsInRemoteException = "A folder with the same name already exists on the server. Rename the local folder.";

        /// <summary>
        /// This and the permission text ask only for a retry, for failures that may clear without
        /// any change on this machine.
        /// </summary>
        public const string UploadServiceDownException = "The upload service is not available at the moment. Retry later.";

        public const string PermissionNotDeterminedException = "Your permission on this item is not known yet. Retry later.";

        public const string UnauthorizedAccessException = "Access to the local item was denied. Check its permissions and retry.";

        public const string PathTooLongException = "The path of the item is too long. Shorten the folder or file name.";

        /// <summary>
        /// Unlike the others, this text offers no action, since retrying cannot bring back an item
        /// removed from the server.
        /// </summary>
        public const string NotPresentinServerException = "The item is no longer on the server.";

        public const string InvalidExtensionException = "Files of this type are not allowed. Rename or remove the file.";

        public const string SpecialCharactarException = "The name contains characters that are not allowed. Rename the item.";

        public const string IOException = "The local item is in use or can't be read. Close it and retry.";
    }
}
