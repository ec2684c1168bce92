using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Renames the local file of a file renamed on the server (ActionDetails: the new name).
    /// </summary>
    public class RenameLocalFileWorker : BaseWorker, IWorker
    {
        public RenameLocalFileWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        /// <summary>
        /// Needs the container, the file's item id and the new name; a zero id or an empty name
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
                Success = new FileHelper(CurrentJob).RenameLocalFile();
            }
        }
    }
}
