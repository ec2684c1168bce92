/*
 * Reads and changes folder sync state by combining a remote provider with a local folder database.
 * GetFolders fetches one page of folders from the provider and marks each with a three-state
 * synced flag taken from the local folder rows. Other methods read permissions, delete local
 * folder rows, or decide whether a folder's context menu shows. Both constructors pass
 * SyncFrameworkInitializer.Provider to the base, one with a job and one with null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Common.Models;
using AlphaFS = Alphaleonis.Win32.Filesystem;

using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    public class FolderHelper : BaseHelper
    {

        public FolderHelper(): base(SyncFrameworkInitializer.Provider, null)
        { }


        public FolderHelper(Job job) : base(SyncFrameworkInitializer.Provider,job)
        { }


        public IContainerFolderList GetFolders(int containerId,int containerType, int folderid, int nextpage = 0, string filter = null)
        {
            // With nextpage 0 both page and page size go as null; with nextpage 2 the call asks
            // for page 2 with size 10.
            IContainerFolderList container = Provider.GetContainerFolderList(containerId, containerType, folderid, nextpage > 0 ? (int?)nextpage : null, nextpage > 0 ? (int?)10 : null, filter);

            if (container != null && container.Folders != null && container.Folders.Any())
            {
                // Each folder's flag is filled in concurrently, so the database lookups in
                // FolderSelectionState run on several threads at once.
                Parallel.ForEach(container.Folders, f =>
                    {
                         f.IsSynced = FolderSelectionState(f.ContainerFolderID, containerId);
                    });
            }

            return container;
        }


        public bool IsFolderSyncedLocally(int containerId, int folderId)
        {
            return database.FolderRepository.FolderExist(containerId, folderId);
        }


        public Dictionary<int, Permission> GetPermissionOnFolder(int containerId, IEnumerable<int> folderIds)
        {
            IPermissionOnObjectList permissionList = Provider.GetPermissionsOnFolders(containerId, folderIds);

            Dictionary<int, Permission> returnValue = new Dictionary<int, Permission>();
            // Only the Permissions collection is checked for null, not permissionList itself.
            if (permissionList.Permissions != null && permissionList.Permissions.Any())
            {
                foreach (IPermissionOnObject per in permissionList.Permissions)
                {
                    // If an ObjectID appears more than once, the first permission seen is kept and
                    // later ones are skipped.
                    if (!returnValue.Keys.Contains(per.ObjectID))
                    {
                        returnValue.Add(per.ObjectID, per.permission);
                    }
                }
            }
            return returnValue;
        }


        /// <summary>
        /// SYNCED maps to true, EXPLICIT_NOT_SYNCED to false, and any other value to null.
        /// </summary>
        private bool? ConvertSelectionStateToSyncState(int selectionState)
        {
            if (selectionState == (int)SyncSelectionState.SYNCED)
                return true;
            else if (selectionState == (int)SyncSelectionState.EXPLICIT_NOT_SYNCED)
                return false;
            else
                return null;
        }


        /// <summary>
        /// No local row gives false, a row in SYNCED state gives true, and a row in any other state
        /// gives null.
        /// </summary>
        private bool? FolderSelectionState(long folderid, long containerId)
        {
            Folder folder = database.FolderRepository.GetByIdAndContainerId(folderid, containerId);
            if (folder != null)
            {
                if (folder.SelectionState == (long)SyncSelectionState.SYNCED)
                    return true;
                return null;
            }
            else
                return false;
        }


        public bool SyncFolder(int folderid)
        {
            return false;
        }


        public void UnSyncFolder(long containerId, long folderid)
        {
           database.FolderRepository.Delete(containerId, folderid);
        }



        public bool IsContextMenuVisible(long containerId, long folderid)
        {
           UserSetting setting = database.UserSettingRepository.GetActiveUserSetting();
           bool isConflictExist = database.NotificationRepository.ConflictNotificationCount(containerId) > 0;
           // The menu is possible only when Ext_Number_1 holds the Auto mode and the container has
           // no conflict notifications.
           if (setting.Ext_Number_1 == (long)SynchronizationMode.Auto && !isConflictExist)
           {
               bool? isSelected = FolderSelectionState(folderid, containerId);
               // Only a true selection shows the menu; both null and false hide it.
               if (isSelected != null && (bool)isSelected)
                   return true;
           }

           return false;

        }


        public void DeleteFolderDBEntry(long folderid)
        {
            database.FolderRepository.Delete(folderid);
        }
    }
}
