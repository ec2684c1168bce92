using System;

using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.Synchronization.Framework.Common
{
    /// <summary>
    /// Keeps track of the upload requests in progress per container, so that they can be cancelled.
    /// </summary>
    internal interface IUploadTracker : IDisposable
    {
        /// <summary>
        /// Cancels all upload requests in progress for the container.
        /// </summary>
        void CancelAll(long containerId);

        /// <summary>
        /// Tracks the upload request (token) sent for the job.
        /// </summary>
        void Track(long containerId, Job uploadRequestorJob, IFileUploadTokenInfo tokenInfo);
    }
}
