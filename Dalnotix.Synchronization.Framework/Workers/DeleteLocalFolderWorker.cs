using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Deletes the local folder of a folder deleted on the server.
    /// </summary>
    public class DeleteLocalFolderWorker : BaseWorker, IWorker
    {
        public DeleteLocalFolderWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        public bool CanDoWork()
        {
            // Both ids must be positive, otherwise the job is not worked.
            return CurrentJob.ContainerId > 0 && CurrentJob.ItemId > 0;
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // The folder is deleted only after the job row was marked Started.
            if (Success)
            {
                new LocalFolderHelper(CurrentJob).DeleteLocalFolder();
            }
        }
    }
}
