using Dalnotix.Synchronization.Framework.Common;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Worker of the jobs that no worker handles: it cannot do the work, so the job is dismissed.
    /// </summary>
    public class DummyWorker : IWorker
    {
        public bool CanDoWork()
        {
            // Returning false makes every job given to this worker unworkable. The other members
            // do nothing.
            return false;
        }

        public void DoPreWork()
        {
        }

        public void DoWork()
        {
        }

        public void DoPostWork()
        {
        }

        public bool IsParallel
        {
            get { return false; }
        }

        public bool Success
        {
            // Always false, since no work is ever done.
            get { return false; }
        }
    }
}
