/*
 * Adapts projects returned by the web API into IContainer objects; when an owner is present, it is
 * adapted into a separate ContainerOwnerDetails. The constructor copies the project fields once
 * and most properties have private setters. SyncStatus, IsLocal and OwnerInfo stay publicly
 * settable so they can change after construction.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateContainer : IContainer
    {
        #region Private methods
        
        /// <summary>
        /// The project must not be null, because its fields are read directly.
        /// </summary>
        internal CollaborateContainer(ProjectInfo project)
        {
            ContainerName = project.ProjectName;
            ContainerNumber = project.ProjectNumber;
            ContainerId = project.PINProjectID;
            IsArchived = project.IsArchived;
            IsCabinet = project.IsCabinet;
            FolderCount = project.FolderCount;
            DocumentCount = project.DocumentCount;
            // OwnerInfo is built only when ProjectOwner is set and otherwise stays null. This also
            // stops ContainerOwnerDetails from reading a missing owner.
            if (project.ProjectOwner != null)
            {
                OwnerInfo = new ContainerOwnerDetails(project);
            }
        }
        #endregion

        public string ContainerName
        {
            get;
            private set;
        }

        public string ContainerNumber
        {
            get;
            private set;
        }

        public int ContainerId
        {
            get;
            private set;
        }

        public int ContainerType
        {
            get;
            private set;
        }

        public bool IsArchived
        {
            get;
            private set;
        }

        public bool IsCabinet
        {
            get;
            private set;
        }

        /// <summary>
        /// A null count is passed through unchanged and is distinct from zero.
        /// </summary>
        public int? FolderCount
        {
            get;
            private set;
        }

        public int? DocumentCount
        {
            get;
            private set;
        }

        public int SyncStatus
        {
            get;
            set;
        }

        public bool? IsLocal
        {
            get;
            set;
        }

        public IContainerOwner OwnerInfo
        {
            get;
            set;
        }
    }

    public class ContainerOwnerDetails : IContainerOwner
    {
        #region Private methods

        /// <summary>
        /// Requires project.ProjectOwner to be non-null. CollaborateContainer checks this before it
        /// calls here.
        /// </summary>
        public ContainerOwnerDetails(ProjectInfo project)
        {
            // Joins the first and last name with one space. A null part becomes empty in the
            // concatenation, so FirstName "A" with a null LastName gives "A ".
            OwnerName = project.ProjectOwner.FirstName + " " + project.ProjectOwner.LastName;
            OwnerUserID = project.ProjectOwner.PWUserID;
            OwnerAccountID = project.ProjectOwner.PWAccountID;
        }

        #endregion
        #region IContainerOwner Members


        public string OwnerName
        {
            get;
            set;
        }

        public int OwnerUserID
        {
            get;
            set;
        }

        public int OwnerAccountID
        {
            get;
            set;
        }

        #endregion

    }
}
