using System;

namespace Dalnotix.Synchronization.Framework.Monitor
{
    /// <summary>
    /// Detects the changes in the local folders of the containers soon after they happen.
    /// </summary>
    internal interface ILocalFSChangeDetectionMonitor : IDisposable
    {
        /// <summary>
        /// Starts the detection; false when it cannot run (e.g. the sync root is missing).
        /// </summary>
        bool Start();

        /// <summary>
        /// Stops the detection. Start may be called again later, as long as the monitor has not
        /// been disposed.
        /// </summary>
        void Stop();

        /// <summary>
        /// Detects the changes of the given containers now and keeps detecting them.
        /// </summary>
        void StartMonitoring(long[] containerIds);
    }
}
