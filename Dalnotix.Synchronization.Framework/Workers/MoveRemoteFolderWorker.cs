using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Moves on the server a folder moved locally (ParentId: the new parent folder; ActionDetails: the new local path).
    /// </summary>
    public class MoveRemoteFolderWorker : BaseWorker, IWorker
    {
        public MoveRemoteFolderWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        public bool CanDoWork()
        {
            // ActionDetails must be non-empty because it holds the new local path. Both ids must
            // also be positive.
            return CurrentJob.ContainerId > 0 && CurrentJob.ItemId > 0 && !string.IsNullOrEmpty(CurrentJob.ActionDetails);
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // The server move runs only after the job row was marked Started.
            if (Success)
            {
                new RemoteFolderHelper(CurrentJob).MoveRemoteFolder();
            }
        }
    }
}
