/*
 * Marks the job as started, then has RemoteFolderHelper remove the server folder. Success comes
 * only from the status update and never from the helper call.
 */
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Deletes on the server a folder deleted locally.
    /// </summary>
    public class DeleteRemoteFolderWorker : BaseWorker, IWorker
    {
        public DeleteRemoteFolderWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        /// <summary>
        /// Both ids must be positive, or the job is not run.
        /// </summary>
        public bool CanDoWork()
        {
            return CurrentJob.ContainerId > 0 && CurrentJob.ItemId > 0;
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // When the job cannot be marked started, no folder is removed and DoPostWork does not
            // set PostWork.
            if (Success)
            {
                new RemoteFolderHelper(CurrentJob).RemoveRemoteFolder();
            }
        }
    }
}
