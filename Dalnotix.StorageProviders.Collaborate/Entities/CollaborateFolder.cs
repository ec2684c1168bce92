/*
 * An IContainerFolder whose properties are all settable and which has no constructor logic. The
 * folder tree builder uses it to assemble root and child folders field by field.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateFolder : IContainerFolder
    {
        #region IContainerFolder Members

        public int ContainerFolderID
        {
            get;
            set;
        }

        public string FolderName
        {
            get;
            set;
        }

        public int ParentFolderID
        {
            get;
            set;
        }

        public int ChildFolderCount
        {
            get;
            set;
        }

        public int DocumentCount
        {
            get;
            set;
        }

        public int ContainerId
        {
            get;
            set;
        }

        public string PathName
        {
            get;
            set;
        }

        public string PathFolderID
        {
            get;
            set;
        }

        /// <summary>
        /// These nullable flags start as null. Nothing here gives them a default, unlike
        /// CollaborateContainerFolder, which sets IsSynced to false.
        /// </summary>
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
        /// This starts as null. The tree builder either assigns an empty list here or appends to
        /// it.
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

        #endregion
    }
}
