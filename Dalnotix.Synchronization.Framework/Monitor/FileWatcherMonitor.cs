using System.Diagnostics;
using System.IO;
using System.Timers;
using Dalnotix.Synchronization.Common;

namespace Dalnotix.Synchronization.Framework.Monitor
{
    /// <summary>
    /// Watches the local sync root (FileSystemWatcher) and passes its changes on to the local change detection;
    /// compares the whole sync root every 180 s as well (changes the watcher missed, or no local change detection monitor).
    /// </summary>
    public sealed class FileWatcherMonitor : BaseMonitor
    {
        #region fields and properties

        /// <summary>
        /// Stores the singleton instance
        /// </summary>
        private static readonly FileWatcherMonitor instance = new FileWatcherMonitor();

        /// <summary>
        /// Serializes StartObserving and StopObserving. C# locks are re-entrant, so StartObserving
        /// can call StopObserving while it already holds this lock.
        /// </summary>
        private readonly object _lock = new object();

        private FileSystemWatcher _watchObject;

        private readonly Timer timer;

        /// <summary>
        /// Implements singleton pattern
        /// </summary>
        private FileWatcherMonitor()
        {
            // AutoReset is left at its default of true, so Elapsed repeats every 180000 ms (180 s)
            // on a thread pool thread. A comparison that runs longer than that can overlap the
            // next tick.
            this.timer = new Timer(180000); //180 seconds
            this.timer.Enabled = false;
            this.timer.Elapsed += (o, e) => this.compareSyncRoot();
        }

        public static FileWatcherMonitor Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The watcher over the sync root; null while not observing.
        /// </summary>
        public FileSystemWatcher WatchObject
        {
            get { return _watchObject; }
        }

        /// <summary>
        /// Raised for each change (create, change, delete, rename) under the sync root.
        /// </summary>
        internal event FileSystemEventHandler Changed;

        #endregion fields and properties

        #region methods

        /// <summary>
        /// Starts watching the given sync root (stops watching the previous one).
        /// </summary>
        public void StartObserving(string absolutePathSyncRoot)
        {
            lock (_lock)
            {
                // Stopping first keeps at most one watcher alive. An empty or missing path leaves
                // nothing watched at all, not the previous root.
                StopObserving();
                if (string.IsNullOrEmpty(absolutePathSyncRoot) || !Directory.Exists(absolutePathSyncRoot))
                {
                    Trace.TraceWarning("Sync root \"{0}\" doesn't exist, it is not watched!", absolutePathSyncRoot);
                    return;
                }

                var watcher = new FileSystemWatcher(absolutePathSyncRoot);
                watcher.IncludeSubdirectories = true;
                watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.Size;
                watcher.Created += onChanged;
                watcher.Changed += onChanged;
                watcher.Deleted += onChanged;
                watcher.Renamed += onChanged;
                watcher.Error += onError;
                // The watcher raises events before it is published in _watchObject. A change seen
                // in that short window is still passed on, because onChanged does not read the
                // field.
                watcher.EnableRaisingEvents = true;
                _watchObject = watcher;
                this.timer.Enabled = true;
                this.IsActive = true;
                Trace.TraceInformation("Watching sync root \"{0}\" for local changes.", absolutePathSyncRoot);
            }
        }

        public void StopObserving()
        {
            lock (_lock)
            {
                if (_watchObject == null)
                    return;
                // Events are switched off before Dispose, and the field is cleared last. A timer
                // tick that arrives meanwhile therefore sees either the old watcher or null.
                _watchObject.EnableRaisingEvents = false;
                _watchObject.Dispose();
                _watchObject = null;
                // Disabling the timer does not interrupt a comparison that has already started.
                this.timer.Enabled = false;
                this.IsActive = false;
            }
        }

        private void onChanged(object sender, FileSystemEventArgs e)
        {
            // Copies the delegate first, so a handler removed between the null check and the call
            // cannot cause a NullReferenceException.
            var handler = Changed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void compareSyncRoot()
        {
            // Reads the field once without the lock. A concurrent StopObserving can set it to
            // null, but not between the check and the use of the local.
            var watcher = _watchObject;
            if (watcher != null)
            {
                FileComparerMonitor.Instance.GetChanges(watcher.Path);
            }
        }

        private void onError(object sender, ErrorEventArgs e)
        {
            // Watcher errors, such as an internal buffer overflow, are only logged. The 180 s
            // comparison picks up the changes that were lost.
            Log.WriteLog(e.GetException(), Severity.Warning);
        }

        #endregion methods
    }
}
