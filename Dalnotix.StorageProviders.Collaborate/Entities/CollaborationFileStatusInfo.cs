using System;
using JaldeRio.WebApi.sdk.Entities;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborationFileStatusInfo : IFileUploadStatusInfo
    {
        #region Private methods

        /// <summary>
        /// Takes a snapshot of the SDK status when constructed; later SDK updates need a new
        /// instance.
        /// </summary>
        internal CollaborationFileStatusInfo(FileStatusInfo filestatusinfo)
        {
            BytesUploaded = filestatusinfo.BytesUploaded;
            Progress = filestatusinfo.Progress;
            // This is a cast by underlying number, so FileUploadStatus must keep the same numeric
            // values as the SDK status. A number with no matching member still casts without error
            // and gives an unnamed value.
            UploadStatus = (FileUploadStatus)filestatusinfo.Status;
        }
        #endregion

        #region IFileUploadStatusInfo members

        /// <summary>
        /// Number of bytes uploaded
        /// </summary>
        public double BytesUploaded
        {
            get;
            set;
        }

        /// <summary>
        /// Chunk upload progress. This number is between 0 and 1 for each
        ///           # chunk. Sum of all these number will be 1 for the complete
        ///           # file upload.
        /// </summary>
        public double Progress
        {
            get;
            set;
        }

        /// <summary>
        /// Current status of file upload (i.e. InProgress|InCheckin|Error|Complete)
        /// </summary>
        public FileUploadStatus UploadStatus
        {
            get;
            set;
        }

        #endregion
    }
}
