/*
 * Carries the folders chosen for sync. FolderInfo holds one folder's ids, counts and selection
 * state, and FolderTree groups such folders under a container id. CompareFolderInfoById lets sets
 * and distinct queries treat FolderInfo values with the same FolderID as equal.
 */
using System;
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    public class FolderInfo
    {        
        public long FolderID { get; set; }
        public string FolderName { get; set; }
        public long ParentFolderID { get; set; }
        public int ChildFolderCount { get; set; }
        public int DocumentCount { get; set; }
        public long ContainerId { get; set; }
        public int ContainerType { get; set; }
        public bool? IsSyncing { get; set; }
        /// <summary>
        /// Read by ContainerItemHelper.GetContainerItems as a position in the SelectionState enum's
        /// value list, not as the enum value itself.
        /// </summary>
        public int SelectionState { get; set; }

        public FolderInfo(long folderid, string foldername, long parentfolderid, int childfoldercount, int documentcount, long containerid,int containertype, bool? issyncing, int selectionstate = 0)
        {
            FolderID = folderid;
            FolderName = foldername;
            ParentFolderID = parentfolderid;
            ChildFolderCount = childfoldercount;
            DocumentCount = documentcount;
            ContainerId = containerid;
            ContainerType = containertype;
            IsSyncing = issyncing;
            SelectionState = selectionstate;
        }
        public override string ToString()
        {
            // For example, container 5 and folder 42 give C:5;F:42.
            return string.Format("C:{0};F:{1}", ContainerId, FolderID);
        }
    }
    sealed class CompareFolderInfoById : IEqualityComparer<FolderInfo>
    {
        public bool Equals(FolderInfo x, FolderInfo y)
        {
            if (x == null)
                return y == null;
            if (y == null)
                return false;

            return x.FolderID == y.FolderID;
        }
        /// <summary>
        /// Uses FolderID when it fits in an int; a larger id is traced and hashes to -1, which
        /// stays consistent with Equals but puts all such ids in one bucket. For example,
        /// 3000000000 truncates to a different int, so -1 is returned.
        /// </summary>
        public int GetHashCode(FolderInfo obj)
        {
            
            int value = (int)obj.FolderID;
            if(value != obj.FolderID)
            {
                System.Diagnostics.Trace.TraceError("Overflow occured while detrmining HashCode for {0}!!", obj);
                return -1;
            }
            return value;
        }
    }
    public class FolderTree
    {
        public int ContainerID { get; set; }

        public IList<FolderInfo> SelectedFolder { get; set; }
    }
}
