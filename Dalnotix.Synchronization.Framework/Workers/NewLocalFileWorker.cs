using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Downloads a file created or changed on the server into the local folder.
    /// </summary>
    public class NewLocalFileWorker : BaseWorker, IWorker
    {
        public NewLocalFileWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        public bool CanDoWork()
        {
            // Both ids must be positive, otherwise the job is not worked.
            return CurrentJob.ContainerId > 0 && CurrentJob.ItemId > 0;
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // The download runs only after the job row was marked Started, and its result becomes
            // Success.
            if (Success)
            {
                Success = new FileHelper(CurrentJob).DownloadFile();
            }
        }
    }
}
