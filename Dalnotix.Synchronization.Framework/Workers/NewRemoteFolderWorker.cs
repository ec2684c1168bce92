using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Creates on the server a folder (and its sub folders) created locally (ActionDetails: the local path).
    /// </summary>
    public class NewRemoteFolderWorker : BaseWorker, IWorker
    {
        public NewRemoteFolderWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        /// <summary>
        /// A job needs both a container and a local path; a ContainerId of 0 or an empty
        /// ActionDetails means the job is not run.
        /// </summary>
        public bool CanDoWork()
        {
            return CurrentJob.ContainerId > 0 && !string.IsNullOrEmpty(CurrentJob.ActionDetails);
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // The folder is created only after startJob succeeds.
            if (Success)
            {
                Success = new RemoteFolderHelper(CurrentJob).ProcessNewFolder();
            }
        }
    }
}
