/*
 * Converts an SDK FolderTree into an IContainerFolderTree made of AldeLiaFolder nodes. The
 * constructor first maps the tree's error and project ID. It then walks each root folder and
 * recurses depth-first through its children, copying name, parent ID, new flag, folder ID and
 * error onto each node. Children are appended to their parent node in source order.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using System.Collections.Generic;
using System.Linq;
using sdkentities = JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.AldeLia.Entities
{
    public class CollaborationContainerFolderTree : IContainerFolderTree
    {
        public int ContainerId { get; set; }
        public IEnumerable<IContainerFolder> RootFolders { get; set; }
        public IErrorDetails Error { get; set; }

        internal CollaborationContainerFolderTree(sdkentities.FolderTree foldertree)
        {
            Error = foldertree.ErrorInfo != null ? new AldeLiaErrorInfo(foldertree.ErrorInfo) : null;
            ContainerId = foldertree.PINProjectID;
            // RootFolders is built as a list when the object is constructed, not lazily on first
            // read.
            RootFolders = PrepareLocalRootfolders(foldertree.RootFolders);
        }

        private IEnumerable<IContainerFolder> PrepareLocalRootfolders(IEnumerable<sdkentities.Folder> remoterootfolders)
        {
            IList<IContainerFolder> localrootfolders = new List<IContainerFolder>();

            foreach (var rootfolder in remoterootfolders)
            {
                var localfolder = new AldeLiaFolder();
                localfolder.FolderName = rootfolder.FolderName;
                localfolder.ParentFolderID = rootfolder.ParentFolderID;
                localfolder.IsNew = rootfolder.IsNew;
                localfolder.ContainerFolderID = rootfolder.ProjectFolderID;
                localfolder.ErrorInfo = rootfolder.ErrorInfo != null ? new AldeLiaErrorInfo(rootfolder.ErrorInfo) : null;
                // Each root starts with an empty list so that CreateLocalChildFolders can append
                // to it. A root with no children keeps this empty list.
                localfolder.ChildFolders = new List<IContainerFolder>();

                if (rootfolder.ChildFolders != null)
                foreach (var folder in rootfolder.ChildFolders)
                {
                    CreateLocalChildFolders(folder, localfolder);
                }
                localrootfolders.Add(localfolder);
            }
            return localrootfolders;
        }

        /// <summary>
        /// Adds one node under its parent, then calls itself for each of the source folder's
        /// children, so recursion depth equals the depth of the tree.
        /// </summary>
        private void CreateLocalChildFolders(sdkentities.Folder currentfolder, IContainerFolder rootfolder)
        {
            var localchildfolder = new AldeLiaFolder();
            localchildfolder.FolderName = currentfolder.FolderName;
            localchildfolder.ParentFolderID = currentfolder.ParentFolderID;
            localchildfolder.IsNew = currentfolder.IsNew;
            localchildfolder.ContainerFolderID = currentfolder.ProjectFolderID;
            localchildfolder.ErrorInfo = currentfolder.ErrorInfo != null ? new AldeLiaErrorInfo(currentfolder.ErrorInfo) : null;

            // Concat returns a new lazy sequence, so the parent's ChildFolders is replaced on
            // every append. After three children it is a chain of three Concat calls over the
            // original list.
            rootfolder.ChildFolders = rootfolder.ChildFolders.Concat(new[] { localchildfolder });
            // A leaf gets no list of its own, so its ChildFolders stays null, while every root
            // folder always has a list.
            if (currentfolder.ChildFolders!=null && currentfolder.ChildFolders.Any())
            {
                localchildfolder.ChildFolders = new List<IContainerFolder>();
                foreach (var folder in currentfolder.ChildFolders)
                {
                    CreateLocalChildFolders(folder, localchildfolder);
                }
            }
        }
    }
}
