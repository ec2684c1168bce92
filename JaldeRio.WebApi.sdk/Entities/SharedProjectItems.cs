/*
 * Serializable result of a shared-item listing that holds folders, documents, the sharing user's
 * details and counters.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Mirrored from server side SharedProjectItems.cs
    /// </summary>
    [System.Serializable]
    public class SharedProjectItems
    { 
        public IEnumerable<Folder> Folders { get; set; }
        public IEnumerable<Document> Documents { get; set; }
        public ShareUserDetails ShareUserDetails { get; set; }
        /// <summary>
        /// These flags are ints, not bools; unset they read 0.
        /// </summary>
        public int isProjectDeleted { get; set; }
        public int isFolderDeleted { get; set; }
        public int totalRecords { get; set; }
    }
}
