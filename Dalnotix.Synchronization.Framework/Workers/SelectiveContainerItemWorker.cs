/*
 * Marks the job as started, then parses the folder list out of ActionDetails into FolderInfo
 * records. It hands them to ContainerItemHelper together with the folder count, and its result
 * becomes Success.
 */
using System;
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Downloads the folders of a container that the user selected (ActionDetails: "container name|SyncAction|count of folders|
    /// folder id:selection state:child folder count:document count,...", see ContainerHelper.CreateSelectiveSyncJob).
    /// </summary>
    public class SelectiveContainerItemWorker : BaseWorker, IWorker
    {
        public SelectiveContainerItemWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        public bool CanDoWork()
        {
            // More than three '|' parts guarantee that index 3, the folder list, exists for
            // DoWork.
            return CurrentJob.ContainerId > 0 && !string.IsNullOrEmpty(CurrentJob.ActionDetails) && CurrentJob.ActionDetails.Split('|').Length > 3;
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            if (Success)
            {
                string[] jobDetails = CurrentJob.ActionDetails.Split('|');
                int containerItemCount;
                // On a non-numeric count, TryParse leaves 0.
                int.TryParse(jobDetails[2], out containerItemCount);

                IList<FolderInfo> folderList = new List<FolderInfo>();
                // RemoveEmptyEntries drops a trailing comma; an empty list part gives an empty
                // folderList.
                foreach (string folder in jobDetails[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] values = folder.Split(':');
                    // For "12:1:3:5" this gives id 12, child folders 3, documents 5 and selection
                    // state 1 as the last argument. A part with fewer than four fields, or one
                    // that is not a number, throws.
                    folderList.Add(new FolderInfo(long.Parse(values[0]), string.Empty, 0, int.Parse(values[2]), int.Parse(values[3]),
                        CurrentJob.ContainerId, (int)CurrentJob.ContainerType, true, int.Parse(values[1])));
                }
                Success = new ContainerItemHelper(CurrentJob).GetContainerItems(folderList, containerItemCount);
            }
        }
    }
}
