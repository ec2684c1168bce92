/*
 * Copies a document record from the web API once into an IContainerDocument. Every property has a
 * private setter and the constructor is internal, so instances are snapshots that only this
 * assembly can create.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateContainerDocument : IContainerDocument
    {
        #region Private methods

        /// <summary>
        /// The document must not be null. Project terms become container terms: ProjectFolderID
        /// becomes ContainerFolderID, PINProjectID becomes ContainerId and ProjectDocumentID
        /// becomes ContainerDocumentID.
        /// </summary>
        internal CollaborateContainerDocument(Document document)
        {
            ContainerFolderID = document.ProjectFolderID;
            ContainerId = document.PINProjectID;
            ContainerDocumentID = document.ProjectDocumentID;
            DocumentName = document.DocumentName;
            Filesize = document.Filesize;
            RevisionNumber = document.RevisionNumber;
            PathName = document.PathName;
            PathFolderID = document.PathFolderID;
            // The source property spelled DownLoadUrl maps to DownloadUrl here.
            DownloadUrl = document.DownLoadUrl;
        }
        #endregion
        #region IContainerDocument members

        public int ContainerFolderID
        {
            get;
            private set;
        }

        public int ContainerId
        {
            get;
            private set;
        }

        public int ContainerDocumentID
        {
            get;
            private set;
        }

        public string DocumentName
        {
            get;
            private set;
        }

        /// <summary>
        /// Filesize is kept as the string it arrived as; it is not parsed into a number.
        /// </summary>
        public string Filesize
        {
            get;
            private set;
        }

        public int RevisionNumber
        {
            get;
            private set;
        }

        public string PathName
        {
            get;
            private set;
        }

        public string PathFolderID
        {
            get;
            private set;
        }

        public string DownloadUrl
        {
            get;
            private set;
        }
        #endregion
    }
}
