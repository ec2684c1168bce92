using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.DAL.Common;

namespace Dalnotix.Synchronization.Framework.Monitor
{
    /// <summary>
    /// Turns the changes that FileWatcherMonitor sees under the sync root into a detection (FileComparerMonitor)
    /// of the containers concerned, once their folders have been quiet for a moment.
    /// </summary>
    internal sealed class LocalFSChangeDetectionMonitor : Disposable, ILocalFSChangeDetectionMonitor
    {
        #region Consts definitions
        /// <summary>
        /// Time without changes before the detection runs (a file being written changes many times).
        /// </summary>
        private const int m_quietPeriodInMS = 2000;
        /// <summary>
        /// Time before the detection is tried again for containers that could not be compared.
        /// </summary>
        private const int m_retryPeriodInMS = 10000;
        #endregion

        #region Private members
        private readonly string _absolutePathSyncRoot;
        private readonly Func<IDataBaseIO> _dbHelperProvider;
        private readonly object _lock = new object();
        /// <summary>
        /// Containers changed since the last detection.
        /// </summary>
        private readonly HashSet<long> _changedContainers = new HashSet<long>();
        /// <summary>
        /// Used as a one-shot timer. It is created disarmed (Infinite, Infinite) and is armed only
        /// by schedule; it never repeats on its own.
        /// </summary>
        private Timer _timer;
        #endregion

        internal LocalFSChangeDetectionMonitor(string absolutePathSyncRoot, Func<IDataBaseIO> dbHelperProvider)
        {
            _absolutePathSyncRoot = absolutePathSyncRoot;
            _dbHelperProvider = dbHelperProvider;
        }

        #region ILocalFSChangeDetectionMonitor implementation
        public bool Start()
        {
            // Returns false without creating the timer or subscribing when the monitor is disposed
            // or the root is empty or missing.
            if (IsDisposed || string.IsNullOrEmpty(_absolutePathSyncRoot) || !Directory.Exists(_absolutePathSyncRoot))
                return false;

            lock (_lock)
            {
                // Created only once, so calling Start again after Stop reuses the same timer.
                if (_timer == null)
                    _timer = new Timer(x => detectChanges(), null, Timeout.Infinite, Timeout.Infinite);
            }
            // Removing before adding keeps exactly one subscription when Start runs twice, so a
            // change is not counted twice.
            FileWatcherMonitor.Instance.Changed -= onFileSystemChanged;
            FileWatcherMonitor.Instance.Changed += onFileSystemChanged;
            return true;
        }

        public void Stop()
        {
            // Unsubscribes first, so changes raised afterwards are not added to the set that is
            // cleared below.
            FileWatcherMonitor.Instance.Changed -= onFileSystemChanged;
            lock (_lock)
            {
                if (_timer != null)
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                _changedContainers.Clear();
            }
        }

        public void StartMonitoring(long[] containerIds)
        {
            if (containerIds == null || containerIds.Length <= 0)
                return;
            lock (_lock)
            {
                // The HashSet drops duplicate ids. Every call restarts the 2000 ms wait, so a
                // burst of calls leads to a single detection.
                _changedContainers.UnionWith(containerIds);
                schedule(m_quietPeriodInMS);
            }
        }
        #endregion

        #region Private methods
        private void onFileSystemChanged(object sender, FileSystemEventArgs e)
        {
            try
            {
                // The first folder under the sync root is the container's.
                string relativePath = Path.GetRelativePath(_absolutePathSyncRoot, e.FullPath);
                // For root C:\Sync, the file C:\Sync\Alpha\a.txt gives "Alpha\a.txt" and the
                // container name "Alpha". The root itself gives ".", and a path outside it starts
                // with "..".
                if (relativePath == "." || relativePath.StartsWith("..") || relativePath.Contains(".unsynced"))
                    return; // outside the sync root, or a folder moved aside (unticked or stopped)
                string containerName = relativePath.Split(Path.DirectorySeparatorChar)[0];

                // A name can match several containers; those with IsJobExecPaused == 1 are left
                // out. The database lookup runs outside the lock so it does not block the timer
                // callback.
                var containers = _dbHelperProvider().ContainerRepository.GetContainerByName(containerName).Where(x => x.IsJobExecPaused != 1).ToArray();
                if (containers.Length <= 0)
                    return;
                lock (_lock)
                {
                    _changedContainers.UnionWith(containers.Select(x => x.ContainerId));
                    schedule(m_quietPeriodInMS);
                }
            }
            catch (Exception ex)
            {
                // A failure drops only this one event. The periodic comparison of
                // FileWatcherMonitor still covers the change.
                Trace.TraceWarning("Local change of \"{0}\" not handled! Error Message:{1}", e.FullPath, ex.Message);
            }
        }

        /// <summary>
        /// (Re)starts the wait before the detection; call under the lock.
        /// </summary>
        private void schedule(int dueTimeInMS)
        {
            // Change(due, Infinite) replaces any pending due time. A change 1.5 s after the
            // previous one therefore moves the detection to 2 s after the last change. The
            // IsDisposed check avoids calling Change on a disposed timer.
            if (_timer != null && !IsDisposed)
                _timer.Change(dueTimeInMS, Timeout.Infinite);
        }

        private void detectChanges()
        {
            long[] containerIds;
            lock (_lock)
            {
                // Takes a snapshot and clears it under the lock, then compares outside the lock.
                // Changes that arrive during the comparison go into the fresh set and get their
                // own detection.
                containerIds = _changedContainers.ToArray();
                _changedContainers.Clear();
            }
            if (containerIds.Length <= 0)
                return;

            // Containers returned as skipped are queued again and retried after 10000 ms instead
            // of the usual 2000 ms. A null or empty result ends the round.
            var skipped = FileComparerMonitor.Instance.GetChanges(_absolutePathSyncRoot, containerIds);
            if (skipped != null && skipped.Length > 0)
            {
                lock (_lock)
                {
                    _changedContainers.UnionWith(skipped);
                    schedule(m_retryPeriodInMS);
                }
            }
        }
        #endregion

        #region Overrides
        protected override void doCleanup()
        {
            // Stop runs first, so no watcher event re-arms the timer while it is being disposed.
            Stop();
            lock (_lock)
            {
                SafeDispose(ref _timer);
            }
        }
        #endregion
    }
}
