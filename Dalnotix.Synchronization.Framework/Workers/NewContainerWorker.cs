using System;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Downloads a whole container selected for synchronization: its folders, and a download job per file
    /// (ActionDetails: "container name|SyncAction|count of items", see ContainerHelper.SyncContainer).
    /// </summary>
    public class NewContainerWorker : BaseWorker, IWorker
    {
        public NewContainerWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        public bool CanDoWork()
        {
            // Only the container id is required, because the items are fetched by the helper.
            return CurrentJob.ContainerId > 0;
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            if (Success)
            {
                int totalItemsCount = 0;
                // A null ActionDetails is treated as empty. For example, "Docs|1|250" splits into
                // three parts and gives a count of 250.
                string[] jobDetails = (CurrentJob.ActionDetails ?? string.Empty).Split('|');
                // With fewer than three parts, or a non-numeric third part, the count stays 0.
                if (jobDetails.Length > 2)
                {
                    int.TryParse(jobDetails[2], out totalItemsCount);
                }
                Success = new ContainerItemHelper(CurrentJob).GetContainerItems(totalItemsCount);
            }
        }
    }
}
