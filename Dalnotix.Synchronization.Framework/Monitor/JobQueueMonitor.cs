using System;
using System.Diagnostics;
using System.Timers;
using Dalnotix.Synchronization.Common;

namespace Dalnotix.Synchronization.Framework.Monitor
{
    /// <summary>
    /// Puts the jobs that failed for a reason that may pass (e.g. network unavailable) back in the job queue, periodically.
    /// </summary>
    public sealed class JobQueueMonitor : BaseMonitor
    {
        #region fields and properties

        /// <summary>
        /// Stores the singleton instance
        /// </summary>
        private static readonly JobQueueMonitor instance = new JobQueueMonitor();

        private readonly Timer timer;

        /// <summary>
        /// Implements singleton pattern
        /// </summary>
        private JobQueueMonitor()
        {
            // Elapsed repeats every 60000 ms (60 s) on a thread pool thread. A tick can therefore
            // coincide with a direct call of RetryFailedJobs.
            this.timer = new Timer(60000); //60 seconds
            this.timer.Enabled = false;
            this.timer.Elapsed += (o, e) => this.RetryFailedJobs();
        }

        public static JobQueueMonitor Instance
        {
            get { return instance; }
        }

        #endregion fields and properties

        #region methods

        public void StartObserving()
        {
            // Only enables the ticks, so the first retry comes 60 s later unless RetryFailedJobs
            // is called directly.
            this.timer.Enabled = true;
        }

        public void StopObserving()
        {
            this.timer.Enabled = false;
        }

        /// <summary>
        /// Sets the failed (retriable) jobs back to pending.
        /// </summary>
        public void RetryFailedJobs()
        {
            // IsActive works as a re-entrancy guard. A tick that arrives while a retry is running
            // returns at once instead of queuing.
            if (this.IsActive)
                return;
            this.IsActive = true;
            try
            {
                SyncFrameworkInitializer.DbHelper.JobRepository.RetryFailedJobs();
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Error);
                Trace.TraceError("Error occured while retrying failed jobs! Error Message:{0}", ex.Message);
            }
            finally
            {
                // The flag is cleared even when the repository throws, so a single failure does
                // not block every later tick.
                this.IsActive = false;
            }
        }

        #endregion methods
    }
}
