/*
 * Carries one synced document's ids, revision number, size, name, folder paths (by name and by
 * id), hash and last sync time. The copy constructor duplicates every property into a new
 * instance.
 */
using System;

namespace Dalnotix.Synchronization.Common.Models
{
    public class Document
    {
        public long DocumentId { get; set; }
        public long FolderId { get; set; }
        public long ContainerId { get; set; }
        public long RevisionNumber { get; set; }
        public long DocumentSize { get; set; }
        public string DocumentName { get; set; }
        public string FolderRelativePath { get; set; }
        public string FolderIdRelativePath { get; set; }
        public string ItemHash { get; set; }
        public DateTime DocumentLastSyncTime { get; set; }

        public Document()
        {

        }
        /// <summary>
        /// Copies all ten properties. DocumentLastSyncTime is a struct and is copied by value,
        /// while the strings are shared immutable references.
        /// </summary>
        public Document(Document dc)
        {
            this.DocumentId = dc.DocumentId;
            this.FolderId = dc.FolderId;
            this.ContainerId = dc.ContainerId;
            this.RevisionNumber = dc.RevisionNumber;
            this.DocumentName = dc.DocumentName;
            this.DocumentSize = dc.DocumentSize;
            this.FolderRelativePath = dc.FolderRelativePath;
            this.FolderIdRelativePath = dc.FolderIdRelativePath;
            this.ItemHash = dc.ItemHash;
            this.DocumentLastSyncTime = dc.DocumentLastSyncTime;
        }
    }
}
