/*
 * Builds an IContainerFolder from a web API Folder. The folder's identity, path and counts are
 * fixed at construction, while sync state, child folders and error details stay publicly settable.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;
using JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateContainerFolder : IContainerFolder
    {
        #region Private methods

        /// <summary>
        /// The folder must not be null. IsSynced starts as false, so a newly built folder counts as
        /// not yet synced. IsNew, ChildFolders and ErrorInfo stay null until a caller assigns them.
        /// </summary>
        internal CollaborateContainerFolder(Folder folder)
        {
            ContainerFolderID = folder.ProjectFolderID;
            FolderName = folder.FolderName;
            ParentFolderID = folder.ParentFolderID;
            ChildFolderCount = folder.ChildFolderCount;
            DocumentCount = folder.DocumentCount;
            ContainerId = folder.PINProjectID;
            PathName = folder.PathName;
            PathFolderID = folder.PathFolderID;
            IsSynced = false;
        }
        #endregion

        public int ContainerFolderID
        {
            get;
            private set;
        }

        public string FolderName
        {
            get;
            private set;
        }

        public int ParentFolderID
        {
            get;
            private set;
        }

        public int ChildFolderCount
        {
            get;
            private set;
        }

        public int DocumentCount
        {
            get;
            private set;
        }

        public int ContainerId
        {
            get;
            private set;
        }

        public string PathName
        {
            get;
            private set;
        }

        /// <summary>
        /// PathFolderID is a string, unlike the integer folder IDs, and is copied without parsing.
        /// </summary>
        public string PathFolderID
        {
            get;
            private set;
        }

        public bool? IsSynced
        {
            get;
            set;
        }

        public bool? IsNew
        {
            get;
            set;
        }

        /// <summary>
        /// This stays null unless it is assigned, so code that walks folders must check for null
        /// before it enumerates.
        /// </summary>
        public IEnumerable<IContainerFolder> ChildFolders
        {
            get;
            set;
        }

        public IErrorDetails ErrorInfo
        {
            get;
            set;
        }
    }
}
