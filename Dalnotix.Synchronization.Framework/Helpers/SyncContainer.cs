/*
 * Holds a read-only description of one container chosen for synchronization. The constructor sets
 * all seven values once, and the private setters stop them from changing afterwards, so an
 * instance can be passed around as a fixed snapshot.
 */
namespace Dalnotix.Synchronization.Framework.Helpers
{
    /// <summary>
    /// A container as the user selected it for synchronization (see ContainerHelper.ProcessSelectiveChanges).
    /// </summary>
    public class SyncContainer
    {
        public SyncContainer(int containerId, int containerType, long ownerUserId, string containerName, string containerNumber, int? folderCount, int? documentCount)
        {
            ContainerId = containerId;
            ContainerType = containerType;
            OwnerUserId = ownerUserId;
            ContainerName = containerName;
            ContainerNumber = containerNumber;
            FolderCount = folderCount;
            DocumentCount = documentCount;
        }

        public int ContainerId { get; private set; }

        public int ContainerType { get; private set; }

        public long OwnerUserId { get; private set; }

        public string ContainerName { get; private set; }

        public string ContainerNumber { get; private set; }

        /// <summary>
        /// Both counts are nullable, so a caller can pass null for either one. Nothing here fills
        /// in a missing count.
        /// </summary>
        public int? FolderCount { get; private set; }

        public int? DocumentCount { get; private set; }
    }
}
