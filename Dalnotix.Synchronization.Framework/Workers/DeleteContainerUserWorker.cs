using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Removes a container from the synchronization when it was deleted on the server or the user lost access to it.
    /// </summary>
    public class DeleteContainerUserWorker : BaseWorker, IWorker
    {
        public DeleteContainerUserWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        public bool CanDoWork()
        {
            // Only the container id is required. The item id is not checked because the whole
            // container is removed.
            return CurrentJob.ContainerId > 0;
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            // The helper runs only when the job row could be marked Started, and its result
            // becomes Success.
            if (Success)
            {
                Success = new ContainerHelper(CurrentJob).RemoveUserFromContainer();
            }
        }
    }
}
