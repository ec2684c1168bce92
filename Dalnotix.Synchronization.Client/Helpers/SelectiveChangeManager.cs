/*
 * Static selection state shared by the whole application. Each add method first removes the
 * project from the other two container lists, matched by ContainerId, so a project sits in at most
 * one of Added, Removed and Partial. Folders likewise sit in at most one of SelectedFolders and
 * RemovedFolders, keyed by FolderId together with ContainerId. UserSpecifiedAdd and
 * UserSpecifiedRemove track only whole-project checks and unchecks.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnotix.Synchronization.ViewModels;

namespace Dalnotix.Synchronization.Helpers
{
    /// <summary>
    /// Holds the project and folder selection that the user makes in the projects window until it is
    /// applied (ContainerCompareCommand) or dropped.
    /// </summary>
    public static class SelectiveChangeManager
    {
        /// <summary>projects selected whole</summary>
        public static List<ContainerViewModel> AddedContainers = new List<ContainerViewModel>();

        /// <summary>projects unselected</summary>
        public static List<ContainerViewModel> RemovedContainers = new List<ContainerViewModel>();

        /// <summary>projects with some of their folders selected</summary>
        public static List<ContainerViewModel> PartialContainers = new List<ContainerViewModel>();

        /// <summary>
        /// Folders checked, at most one entry per FolderId and ContainerId pair.
        /// </summary>
        public static List<FolderViewModel> SelectedFolders = new List<FolderViewModel>();

        /// <summary>
        /// Folders unchecked, with the same key as SelectedFolders.
        /// </summary>
        public static List<FolderViewModel> RemovedFolders = new List<FolderViewModel>();

        /// <summary>ids of the projects the user checked (as a whole)</summary>
        public static IList<int> UserSpecifiedAdd = new List<int>();

        /// <summary>ids of the projects the user unchecked (as a whole)</summary>
        public static IList<int> UserSpecifiedRemove = new List<int>();

        /// <summary>
        /// Example: project 7 is partial, then the user checks it. It leaves PartialContainers,
        /// enters AddedContainers, and id 7 moves from UserSpecifiedRemove to UserSpecifiedAdd.
        /// When an entry with that id already exists, the earlier instance is kept and the new one
        /// is not added.
        /// </summary>
        public static void AddSelectedContainerList(ContainerViewModel container)
        {
            RemovedContainers.RemoveAll(c => c.ContainerId == container.ContainerId);
            PartialContainers.RemoveAll(c => c.ContainerId == container.ContainerId);
            if (!AddedContainers.Any(c => c.ContainerId == container.ContainerId))
            {
                AddedContainers.Add(container);
            }

            // Removing an id that is not in the list does nothing.
            UserSpecifiedRemove.Remove(container.ContainerId);
            if (!UserSpecifiedAdd.Contains(container.ContainerId))
            {
                UserSpecifiedAdd.Add(container.ContainerId);
            }
        }

        /// <summary>
        /// This mirrors AddSelectedContainerList with the added and removed lists swapped.
        /// </summary>
        public static void AddRemoveContainerList(ContainerViewModel container)
        {
            AddedContainers.RemoveAll(c => c.ContainerId == container.ContainerId);
            PartialContainers.RemoveAll(c => c.ContainerId == container.ContainerId);
            if (!RemovedContainers.Any(c => c.ContainerId == container.ContainerId))
            {
                RemovedContainers.Add(container);
            }

            UserSpecifiedAdd.Remove(container.ContainerId);
            if (!UserSpecifiedRemove.Contains(container.ContainerId))
            {
                UserSpecifiedRemove.Add(container.ContainerId);
            }
        }

        /// <summary>
        /// The UserSpecified lists are left as they are, so an earlier whole-project check of the
        /// same id stays recorded in UserSpecifiedAdd.
        /// </summary>
        public static void AddPartialContainerList(ContainerViewModel container)
        {
            AddedContainers.RemoveAll(c => c.ContainerId == container.ContainerId);
            RemovedContainers.RemoveAll(c => c.ContainerId == container.ContainerId);
            if (!PartialContainers.Any(c => c.ContainerId == container.ContainerId))
            {
                PartialContainers.Add(container);
            }
        }

        /// <summary>
        /// Only the added and partial lists change. RemovedContainers and both id lists keep their
        /// entries.
        /// </summary>
        public static void RemoveFromSelectedContainersList(IList<ContainerViewModel> containers)
        {
            foreach (var container in containers)
            {
                AddedContainers.RemoveAll(c => c.ContainerId == container.ContainerId);
                PartialContainers.RemoveAll(c => c.ContainerId == container.ContainerId);
            }
        }

        public static void AddToSelectedFoldersList(FolderViewModel folder)
        {
            RemovedFolders.RemoveAll(f => f.FolderId == folder.FolderId && f.ContainerId == folder.ContainerId);
            // An existing entry is replaced by the new instance, whereas AddToRemoveFolderList
            // keeps the first instance it holds.
            SelectedFolders.RemoveAll(f => f.FolderId == folder.FolderId && f.ContainerId == folder.ContainerId);
            SelectedFolders.Add(folder);
        }

        public static void AddToRemoveFolderList(FolderViewModel folder)
        {
            SelectedFolders.RemoveAll(f => f.FolderId == folder.FolderId && f.ContainerId == folder.ContainerId);
            if (!RemovedFolders.Any(f => f.FolderId == folder.FolderId && f.ContainerId == folder.ContainerId))
            {
                RemovedFolders.Add(folder);
            }
        }

        /// <summary>
        /// Drops both kinds of folder choice for one project.
        /// </summary>
        public static void RemoveSelectedFoldersByContainerID(int containerId)
        {
            SelectedFolders.RemoveAll(f => f.ContainerId == containerId);
            RemovedFolders.RemoveAll(f => f.ContainerId == containerId);
        }

        public static void ClearFolderSelction()
        {
            SelectedFolders.Clear();
            RemovedFolders.Clear();
        }

        /// <summary>
        /// Folder lists are not cleared here; ClearFolderSelction does that.
        /// </summary>
        public static void ClearContainerSelection()
        {
            AddedContainers.Clear();
            RemovedContainers.Clear();
            PartialContainers.Clear();
            UserSpecifiedAdd.Clear();
            UserSpecifiedRemove.Clear();
        }
    }
}
