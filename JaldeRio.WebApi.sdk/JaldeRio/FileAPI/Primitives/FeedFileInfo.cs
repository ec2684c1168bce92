using System.Collections.Generic;
using System;
using JaldeRio.FileAPI;

namespace JaldeRio.FileAPI.Primitives
{
    /// <summary>
    /// A class used by <c>FeedFileProcessor</c> class to feed info about a processed file.
    /// </summary>
    public class FeedFileInfo : IFeedContract
    {
        /// <summary>
        /// The Name of the file.
        /// </summary>
        public string FileName = String.Empty;
        /// <summary>
        /// The path of the file.
        /// </summary>
        public string FilePath = String.Empty;
        /// <summary>
        /// The "file item" ID as in a project.
        /// </summary>
        public long OrderItemID;
        /// <summary>
        /// The size of the file.
        /// </summary>
        public ulong FileSize;
        /// <summary>
        /// The vault ID of the file.
        /// </summary>
        public int VaultID;
        /// <summary>
        /// Whether file has been saved on the disk.
        /// </summary>
        public Boolean Processed;
        /// <summary>
        /// returns unique ID for feeding file to SC.
        /// </summary>
        public int ID;

        /// <summary>
        /// Raw integer status, kept alongside the typed ProcessFileStatus field. Nothing here links
        /// the two, so setting one leaves the other unchanged. All members are unchecked public
        /// fields, and FileName and FilePath start as empty strings rather than null.
        /// </summary>
        public int status;

        /// <summary>
        /// gets the status of process file.
        /// </summary>
        public ProcessFileStatus ProcessFileStatus;
        /// <summary>
        /// gets the list of missing chunks for the Processed Chunks.
        /// </summary>
        public IList<MissingFileInformation> MsiisngChunks;
    }
}
