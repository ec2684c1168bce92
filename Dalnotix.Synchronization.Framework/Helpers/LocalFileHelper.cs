namespace Dalnotix.Synchronization.Framework.Helpers
{
    using Dalnotix.Synchronization.Common.Models;

    /// <summary>
    /// The synced files of the containers, as the local database knows them.
    /// </summary>
    public sealed class LocalFileHelper : BaseHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalFileHelper" /> class.
        /// </summary>
        public LocalFileHelper()
            : base(SyncFrameworkInitializer.Provider, null)
        {
        }

        /// <summary>
        /// Gets the local files count.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <returns>Number of synced files of the container.</returns>
        public int GetLocalFilesCount(long containerId)
        {
            // The repository takes an int, so the container id must fit in 32 bits.
            return database.DocumentRepository.GetCountByContainerId((int)containerId);
        }

        /// <summary>
        /// Gets the synced files directly in a folder.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <returns>The files, null when there are none.</returns>
        public Document[] GetByContainerAndFolderIds(long containerId, long folderId)
        {
            // The null-when-empty result is passed through as is, so callers must check for null
            // before iterating.
            return database.DocumentRepository.GetByContainerAndFolderIds(containerId, folderId);
        }
    }
}
