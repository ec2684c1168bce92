namespace Dalnotix.Synchronization.Framework.Monitor
{
    /// <summary>
    /// Base of the monitors: tells whether a monitor is busy with a run.
    /// </summary>
    public abstract class BaseMonitor
    {
        /// <summary>
        /// Volatile so a thread reading IsActive sees the latest value without taking a lock.
        /// </summary>
        private volatile bool _isActive;

        /// <summary>
        /// True while the monitor is executing (a second run is then skipped).
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            protected set { _isActive = value; }
        }
    }
}
