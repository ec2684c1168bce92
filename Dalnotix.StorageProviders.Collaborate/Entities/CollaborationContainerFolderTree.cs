/*
 * Converts a web API FolderTree into trees of CollaborateFolder objects. The constructor wraps any
 * tree-level error and copies the project ID. PrepareLocalRootfolders then walks each root and
 * passes every direct child to CreateLocalChildFolders, which recurses depth-first and appends
 * each converted folder to its parent's ChildFolders. Only the name, parent ID, IsNew, folder ID
 * and error are carried over; counts and paths keep their default values.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnotix.Synchronization.Common.Storage.Entities;
using JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborationContainerFolderTree : IContainerFolderTree
    {
        #region Private methods

        internal CollaborationContainerFolderTree(FolderTree foldertree)
        {
            Error = foldertree.ErrorInfo != null ? new CollaborationErrorInfo(foldertree.ErrorInfo) : null;
            ContainerId = foldertree.PINProjectID;
            RootFolders = PrepareLocalRootfolders(foldertree.RootFolders);
        }
        #endregion

        #region IContainerFolderTree Members

        public int ContainerId
        {
            get;
            set;
        }

        public IEnumerable<IContainerFolder> RootFolders
        {
            get;
            set;
        }

        public IErrorDetails Error
        {
            get;
            set;
        }

        #endregion
        /// <summary>
        /// remoterootfolders must not be null, or the foreach would throw. Each root gets an empty
        /// ChildFolders list up front so that CreateLocalChildFolders can append to it with Concat.
        /// </summary>
        private IEnumerable<IContainerFolder> PrepareLocalRootfolders(IEnumerable<Folder> remoterootfolders)
        {
            IList<IContainerFolder> CollaborateRootList = new List<IContainerFolder>();
            foreach (var remoterootfolder in remoterootfolders)
            {
                var CollaborateRootFolder = new CollaborateFolder();
                CollaborateRootFolder.FolderName = remoterootfolder.FolderName;
                CollaborateRootFolder.ParentFolderID = remoterootfolder.ParentFolderID;
                CollaborateRootFolder.IsNew = remoterootfolder.IsNew;
                CollaborateRootFolder.ContainerFolderID = remoterootfolder.ProjectFolderID;
                // Errors are wrapped per folder, so a folder's error stays on that folder and is
                // not raised to the tree.
                CollaborateRootFolder.ErrorInfo = remoterootfolder.ErrorInfo != null ? new CollaborationErrorInfo(remoterootfolder.ErrorInfo) : null;
                CollaborateRootFolder.ChildFolders = new List<IContainerFolder>();

                if (remoterootfolder.ChildFolders != null)
                {
                    foreach (var childfolder in remoterootfolder.ChildFolders)
                    {
                        CreateLocalChildFolders(childfolder, CollaborateRootFolder);
                    }
                }

                CollaborateRootList.Add(CollaborateRootFolder);
            }
            return CollaborateRootList;
        }

        private void CreateLocalChildFolders(Folder currentfolder, IContainerFolder rootfolder)
        {
            var CollaborateFolder = new CollaborateFolder();
            CollaborateFolder.FolderName = currentfolder.FolderName;
            CollaborateFolder.ParentFolderID = currentfolder.ParentFolderID;
            CollaborateFolder.IsNew = currentfolder.IsNew;
            CollaborateFolder.ContainerFolderID = currentfolder.ProjectFolderID;
            CollaborateFolder.ErrorInfo = currentfolder.ErrorInfo != null ? new CollaborationErrorInfo(currentfolder.ErrorInfo) : null;
            // Concat replaces the parent's sequence with a lazy one chained to the previous
            // sequence. For a parent with children a, b and c the result is
            // Concat(Concat(Concat(list,[a]),[b]),[c]), which enumerates a, b, c in source order.
            rootfolder.ChildFolders = rootfolder.ChildFolders.Concat(new[] { CollaborateFolder });
            // Only folders with at least one child get a ChildFolders list; leaf folders keep
            // null, while roots always get an empty list. The list has to be assigned before the
            // recursive calls, because Concat on a null ChildFolders would throw.
            if (currentfolder.ChildFolders != null && currentfolder.ChildFolders.Any())
            {
                CollaborateFolder.ChildFolders = new List<IContainerFolder>();
                foreach (var childfolder in currentfolder.ChildFolders)
                {
                    CreateLocalChildFolders(childfolder, CollaborateFolder);
                }
            }
        }

    }
}
