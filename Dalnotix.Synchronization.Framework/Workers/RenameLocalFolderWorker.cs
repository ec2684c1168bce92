using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Renames the local folder of a folder renamed on the server (ActionDetails: the new name).
    /// </summary>
    public class RenameLocalFolderWorker : BaseWorker, IWorker
    {
        public RenameLocalFolderWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        /// <summary>
        /// Needs the container, the folder's item id and the new name; a zero id or an empty name
        /// means the job is not run.
        /// </summary>
        public bool CanDoWork()
        {
            return CurrentJob.ContainerId > 0 && CurrentJob.ItemId > 0 && !string.IsNullOrEmpty(CurrentJob.ActionDetails);
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // The rename runs only after startJob succeeds.
            if (Success)
            {
                Success = new LocalFolderHelper(CurrentJob).RenameLocalFolder();
            }
        }
    }
}
