using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Renames on the server a file renamed locally (ActionDetails: the new local path).
    /// </summary>
    public class RenameRemoteFileWorker : BaseWorker, IWorker
    {
        public RenameRemoteFileWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        /// <summary>
        /// Needs the container, the file's item id and the new local path; a zero id or an empty
        /// path means the job is not run.
        /// </summary>
        public bool CanDoWork()
        {
            return CurrentJob.ContainerId > 0 && CurrentJob.ItemId > 0 && !string.IsNullOrEmpty(CurrentJob.ActionDetails);
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // The server rename runs only after startJob succeeds.
            if (Success)
            {
                new RemoteFileHelper(CurrentJob).RenameRemoteFile();
            }
        }
    }
}
