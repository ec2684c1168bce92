/*
 * Treats two folder view models as equal when their FolderId values match, and hashes on FolderId,
 * so hashed collections and Distinct group rows by folder id.
 */
using System.Collections.Generic;

namespace Dalnotix.Synchronization.ViewModels
{
    internal class Compare : IEqualityComparer<FolderViewModel>
    {

        #region IEqualityComparer<FolderViewModel> Members

        public bool Equals(FolderViewModel x, FolderViewModel y)
        {
            return x.FolderId == y.FolderId;
        }

        public int GetHashCode(FolderViewModel fvm)
        {
            return fvm.FolderId.GetHashCode();
        }


        #endregion
    }
    
}
