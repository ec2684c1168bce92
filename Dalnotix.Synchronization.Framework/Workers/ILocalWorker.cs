namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// A worker that applies a server change to the local file system.
    /// </summary>
    public interface ILocalWorker
    {
        /// <summary>
        /// Declares only the local change, with no job status handling.
        /// </summary>
        void DoLocalWork();
    }
}
