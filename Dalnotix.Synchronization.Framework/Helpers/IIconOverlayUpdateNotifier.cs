using System;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    /// <summary>
    /// Keeps the icon overlay states (ShellSyncRepository) and Explorer up to date with the job queue
    /// </summary>
    internal interface IIconOverlayUpdateNotifier : IDisposable
    {
        /// <summary>
        /// Start attaches the job event handlers; Stop detaches them.
        /// </summary>
        bool Start();

        void Stop();
    }
}
