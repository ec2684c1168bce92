/*
 * Describes one folder inside a container: its own id and its parent's id, its name, relative
 * paths by name and by id, last sync time and selection state. A parameterless constructor is
 * provided, and a copy constructor clones all eight properties.
 */
using System;

namespace Dalnotix.Synchronization.Common.Models
{
    public class Folder
    {

        public long ParentFolderId { get; set; }
        public long FolderId { get; set; }
        public long ContainerId { get; set; }
        public string FolderName { get; set; }
        public string FolderRelativePath { get; set; }
        public string FolderIdRelativePath { get; set; }
        public DateTime FolderLastSyncTime { get; set; }
        public long SelectionState { get; set; }

        public Folder()
        {

        }

        /// <summary>
        /// All eight properties are copied, so later edits to either object do not affect the
        /// other.
        /// </summary>
        public Folder(Folder fold)
        {
            this.ParentFolderId = fold.ParentFolderId;
            this.FolderId = fold.FolderId;
            this.ContainerId = fold.ContainerId;
            this.FolderName = fold.FolderName;
            this.FolderRelativePath = fold.FolderRelativePath;
            this.FolderIdRelativePath = fold.FolderIdRelativePath;
            this.FolderLastSyncTime = fold.FolderLastSyncTime;
            this.SelectionState = fold.SelectionState;
        }


    }
}
