namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    using System.Collections.Generic;
    using Dalnotix.Synchronization.Common.Models;

    /// <summary>
    /// Storage contract for UpdateBucket records; the members here address items by path.
    /// </summary>
    public interface IUpdateBucketRepository : IRepository<UpdateBucket>
    {
        bool ContainsItem(string path);
        /// <summary>
        /// Returns an int rather than the removed entry.
        /// </summary>
        int Delete(string path);
        IEnumerable<UpdateBucket> GetFolderItems();
        IEnumerable<UpdateBucket> GetFileItems();

        // Checking Whether an update to one of the children exists already in the bucket
        bool IsPathExisting(string path);

    }
}
