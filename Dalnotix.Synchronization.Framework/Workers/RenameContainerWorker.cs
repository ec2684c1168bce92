using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Renames the local folder of a container renamed on the server (ActionDetails: the new name).
    /// </summary>
    public class RenameContainerWorker : BaseWorker, IWorker
    {
        public RenameContainerWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        /// <summary>
        /// A container id and the new name are both required; a ContainerId of 0 or an empty name
        /// means the job is not run.
        /// </summary>
        public bool CanDoWork()
        {
            return CurrentJob.ContainerId > 0 && !string.IsNullOrEmpty(CurrentJob.ActionDetails);
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // The local rename runs only after startJob succeeds.
            if (Success)
            {
                Success = new ContainerHelper(CurrentJob).RenameLocalContainer();
            }
        }
    }
}
