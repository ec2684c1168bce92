/*
 * Holds per-file state for a feed: identity, location, size, processing flags and any chunk
 * records, all as public mutable fields.
 */
using System.Collections.Generic;
using PELDERIX.FileAPI.Archive;

namespace PELDERIX.FileAPI.Primitives
{
    /// <summary>
    /// class with to fetch file details
    /// </summary>
    public class FeedFileInfo : IFeedContract
    {
        public long OrderItemID;
        public string FileName = string.Empty;
        public string FilePath = string.Empty;        
        public ulong FileSize;
        public int VaultID;
        public bool Processed;       
        public int ID;
        public int status;
        public ProcessFileStatus ProcessFileStatus;
        /// <summary>
        /// Stays null until a caller assigns a list, so check it before enumerating.
        /// </summary>
        public IList<MissingFileInformation> MsiisngChunks = null;
      
    }
}
