/*
 * Updates local folders for the job's container after a permission change, gated by the
 * PermissionEnhancement app setting and positive container and item ids. DoWork does not recheck
 * those conditions itself.
 */
using System;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using System.Configuration;

namespace Dalnotix.Synchronization.Framework.Workers
{
    public class PermissionLocalFolderWorker : BaseWorker, IWorker, ILocalWorker
    {
        public PermissionLocalFolderWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        public bool CanDoWork()
        {
            // A missing setting counts as false, but text that is not a boolean makes
            // Convert.ToBoolean throw FormatException.
            var enhancementOn = Convert.ToBoolean(ConfigurationManager.AppSettings["PermissionEnhancement"] ?? "false");
            return enhancementOn && CurrentJob.ContainerId > 0 && CurrentJob.ItemId > 0;
        }


        public void DoWork()
        {
            //Update job first
            Success = SyncFrameworkInitializer.DbHelper.JobRepository.UpdateJobStatus(CurrentJob.JobId, JobStatus.Started) > 0;

            // Success is true only when the status update changed at least one row; otherwise the
            // folder update is skipped.
            if (Success)
            {
                var container = new ContainerHelper(CurrentJob);
                container.UpdateLocalFoldersOnPermissionChange(CurrentJob.ContainerId);
            }
            else
            {
                Log.WriteLog("DoWork failed", Severity.Error, false);
            }
        }

        void ILocalWorker.DoLocalWork()
        {
            // This is an explicit interface implementation, so it is reachable only through an
            // ILocalWorker reference.
            throw new NotSupportedException();
        }

    }

}
