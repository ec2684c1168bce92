namespace Dalnotix.Synchronization.Framework.Helpers
{
    #region References

    using System;
    using Alphaleonis.Win32.Filesystem;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Framework.Common;

    #endregion

    public partial class RemoteFolderHelper
    {
        /// <summary>
        /// Creates a local folder on the server and records it in the database.
        /// </summary>
        /// <returns>The id of the folder on the server, -1 when it could not be created.</returns>
        private int CreateRemoteFolder(int containerId, int containerType, DirectoryInfo directory, int parentfolderid, SelectionState state)
        {
            // Only the directory name is sent. The server places the folder under the parent id.
            int folderId = this.Provider.CreateFolder(containerId, containerType, parentfolderid, directory.Name);
            // A zero or negative id counts as failure. Nothing is recorded, and -1 is returned.
            if (folderId <= 0)
            {
                Log.WriteLog("Folder could not be created on server--" + directory.Name, Severity.Error);
                return -1;
            }

            // Each folder is created on the server and recorded before its children, so the
            // children get a recorded parent.
            return this.AddFolderInfoToDB(folderId, containerId, containerType, directory, parentfolderid, state);
        }

        /// <summary>
        /// Records a folder created on the server from a local folder; the relative paths are '\'-joined as the database keeps them.
        /// </summary>
        /// <returns>The folder id.</returns>
        private int AddFolderInfoToDB(int folderid, int containerId, int containerType, DirectoryInfo directory, int parentfolderid, SelectionState state)
        {
            // An existing record is kept and its id returned, so a repeated call does not add a
            // duplicate row.
            if (this.database.FolderRepository.GetByIdAndContainerId(folderid, containerId) != null)
            {
                return folderid;
            }

            // Parent id 0, or a parent with no record, makes the folder top-level. Example: parent
            // "A\B" with id path "3\7", directory "C" with id 12, gives "A\B\C" and "3\7\12".
            Folder parentFolder = parentfolderid == 0 ? null : this.database.FolderRepository.GetByIdAndContainerId(parentfolderid, containerId);
            Folder folder = new Folder
            {
                ContainerId = containerId,
                FolderId = folderid,
                FolderName = directory.Name,
                FolderRelativePath = parentFolder == null ? directory.Name : parentFolder.FolderRelativePath.TrimEnd('\\') + "\\" + directory.Name,
                FolderIdRelativePath = parentFolder == null ? folderid.ToString() : parentFolder.FolderIdRelativePath.TrimEnd('\\') + "\\" + folderid,
                FolderLastSyncTime = directory.Exists ? directory.LastWriteTimeUtc : DateTime.UtcNow,
                SelectionState = (long)state,
                ParentFolderId = parentfolderid
            };

            this.database.FolderRepository.Create(folder);
            return folderid;
        }
    }
}
