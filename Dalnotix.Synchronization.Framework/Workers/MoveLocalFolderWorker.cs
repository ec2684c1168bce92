using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Moves the local folder of a folder moved on the server (ParentId: the new parent folder).
    /// </summary>
    public class MoveLocalFolderWorker : BaseWorker, IWorker
    {
        public MoveLocalFolderWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        public bool CanDoWork()
        {
            // Both ids must be positive, otherwise the job is not worked.
            return CurrentJob.ContainerId > 0 && CurrentJob.ItemId > 0;
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // The folder is moved only after the job row was marked Started, and the helper's
            // result becomes Success.
            if (Success)
            {
                Success = new LocalFolderHelper(CurrentJob).MoveLocalFolder();
            }
        }
    }
}
