/*
 * Runs a background polling loop that repeatedly asks the job repository for containers with
 * pending jobs and starts one executor per container, up to a concurrency cap. Start launches the
 * loop on a task, and global Pause and Resume gate it through a manual-reset event. Stop aborts
 * the executors and then cancels the token; the task continuation records the final state.
 * Executors remove themselves from the shared dictionary when they signal completion, which frees
 * a slot for the next poll. Per-container pause and resume write a flag in the container
 * repository, which the loop reads so it can skip those containers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.JobExecutors
{
    /// <summary>
    /// Manages the execution of project jobs within predefined limits.
    /// </summary>
    internal sealed class ProjectQueueManager : Disposable, IProjectQueueManager
    {
        #region Consts definitions
        /// <summary>
        /// Minimum interval, in seconds, between the progress trace entries written by run.
        /// </summary>
        private const int m_numberOfSecondsToConsiderForLogEntry = 15;
        /// <summary>
        /// Milliseconds. Used as the sleep per loop iteration and as the per-executor unit for the
        /// waits after an abort or a per-container pause.
        /// </summary>
        private const int m_maxWaitingTimeInMSPostAbortOfPE = 20;
        #endregion

        #region Private members
        /// <summary>
        /// Gate for the run loop: when set, polling proceeds, and when reset, the loop blocks in
        /// Wait. It is created in Start, toggled under the state lock by Pause and Resume, and
        /// disposed when the task ends.
        /// </summary>
        private ManualResetEventSlim _event;
        /// <summary>
        /// Called with a container ID after a per-container pause or resume and by
        /// RefreshProjectSyncState. It is also handed to every executor and to the neutralizer.
        /// </summary>
        private readonly Action<long> m_funcToMakeContainerSynced;
        /// <summary>
        /// Captured once at construction; isContainerPausedInDatabase uses its UserId, while the
        /// other database helpers re-read the active user on every call.
        /// </summary>
        private readonly User m_activeUser;
        private readonly IStorageProvider m_provider;

        /// <summary>
        /// One tracker shared by every executor created here. Its uploads are cancelled per
        /// container on Pause(projectId), and it is disposed in doCleanup.
        /// </summary>
        private readonly IUploadTracker m_uploadTracker;
        /// <summary>
        /// Shared by the upload tracker and all executors, so they work against the same instance.
        /// </summary>
        private readonly DuplicateDownloadJobNeutralizer m_duplicateDownloadJobNeutralizer;
        /// <summary>
        /// Container whose jobs are currently in progress.
        /// </summary>
        private readonly ConcurrentDictionary<long, IProjectJobExecutor> m_executors;
        /// <summary>
        /// Lock object to access the current execution state.
        /// </summary>
        private readonly object m_projectStateAccessLock;
        /// <summary>
        /// Upper bound on the number of entries in m_executors that enqueueNewProjectJobExecutors
        /// will fill; always at least 1.
        /// </summary>
        private readonly int m_projectConcurrencyThreshold;
        /// <summary>
        /// Raised while stopAllExecutors is sweeping, so the loop does not create executors that
        /// the sweep would miss. Read and written only through isAbortingAllExecutors.
        /// </summary>
        private bool m_isAbortingAllExecutors;
        /// <summary>
        /// Replaced on every Start; its token is observed by run and by the StartNew call.
        /// </summary>
        private CancellationTokenSource m_cancellationToken;
        /// <summary>
        /// Read and written only under m_projectStateAccessLock.
        /// </summary>
        private ProjectExecutionState m_currentExecutionState;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Instantiates the job queue manager with given 'IStorageProvider'.
        /// </summary>
        /// <param name="provider">provider to handle upload/download/changeset fetch.</param>
        /// <param name="projectConcurrency">value to determine the maximum number of projects to be executed at a given instance.</param>
        public ProjectQueueManager(IStorageProvider provider, int projectConcurrency, Action<long> funcToMakeContainerSynced)
            : this(provider, null, projectConcurrency, funcToMakeContainerSynced)
        {
        }

        /// <summary>
        /// Subscribes to the static EventManager events before any other setup; doCleanup removes
        /// both subscriptions. SyncFrameworkInitializer.DbHelper must already be initialized,
        /// because the active user is read here.
        /// </summary>
        internal ProjectQueueManager(IStorageProvider provider, DuplicateDownloadJobNeutralizer duplicateDownloadJobNeutralizer, int projectConcurrency, Action<long> funcToMakeContainerSynced)
        {
            m_provider = provider;

            // Hook required event handling...
            EventManager.JobAdded += onJobAdded;
            EventManager.UserStatusChanged += onUserStatusChanged;

            m_funcToMakeContainerSynced = funcToMakeContainerSynced;
            // A null neutralizer is replaced by a new one built from the same sync callback.
            if (duplicateDownloadJobNeutralizer == null)
            {
                duplicateDownloadJobNeutralizer = new DuplicateDownloadJobNeutralizer(m_funcToMakeContainerSynced);
            }
            m_duplicateDownloadJobNeutralizer = duplicateDownloadJobNeutralizer;

            m_projectConcurrencyThreshold = projectConcurrency;
            // A non-positive value is logged and clamped, so an input of 0 or -4 gives a threshold
            // of 1.
            if (projectConcurrency <= 0)
            {
                Trace.TraceWarning("Invalid value for 'projectConcurrency' encountered! Considering maximum 1# of concurrent projects!");
            }
            m_projectConcurrencyThreshold = projectConcurrency <= 0 ? 1 : projectConcurrency;

            m_executors = new ConcurrentDictionary<long, IProjectJobExecutor>();
            m_projectStateAccessLock = new object();

            m_isAbortingAllExecutors = false;

            var userRepository = SyncFrameworkInitializer.DbHelper.UserRepository;
            m_activeUser = userRepository.GetActiveUser();

            // The tracker gets the same provider and neutralizer that the executors use.
            m_uploadTracker = new UploadTracker(m_provider, m_duplicateDownloadJobNeutralizer);
            Trace.TraceInformation("ProjectQueueManager Initialized [Hashcode:{0}] with ProjectConcurrencyThreshold:{1}", GetHashCode(), m_projectConcurrencyThreshold);
        }
        #endregion

        public int ProjectConcurrencyThreshold
        {
            get
            {
                return m_projectConcurrencyThreshold;
            }
        }

        public ProjectExecutionState State
        {
            get
            {
                // The Completed initial value is always overwritten inside the lock; it only
                // satisfies definite assignment.
                var result = ProjectExecutionState.Completed;
                lock (m_projectStateAccessLock)
                {
                    result = m_currentExecutionState;
                }
                return result;
            }
        }

        public IUploadTracker UploadTracker
        {
            get { return m_uploadTracker; }
        }
        
        #region IProjectQueueManager implementation
        /// <summary>
        /// Refused while Running or Paused; from any other state it builds a fresh event and token
        /// source. The event starts unset, so the new task blocks in Wait until the state is
        /// Running and the event is set at the end of this method.
        /// </summary>
        public void Start()
        {
            if (State == ProjectExecutionState.Running || State == ProjectExecutionState.Paused)
            {
                Trace.TraceWarning("Project Queue Manager [Hashcode:{0}] is already running or paused, 'Start' is not an valid call at this stage!", GetHashCode());
                return;
            }

            _event = new ManualResetEventSlim(false);

            m_cancellationToken = new CancellationTokenSource();
            var token = m_cancellationToken.Token;
            // If the token is already cancelled when the scheduler picks the task up, the body
            // never runs and the task ends as Canceled.
            var t = Task.Factory.StartNew(() => run(token), m_cancellationToken.Token);
            // The continuation has no token, so it runs however the task ends and always records
            // the final state.
            t.ContinueWith(x => cleanUpUponThreadExecutionCompletion(x));
            setCurrentState(ProjectExecutionState.Running);
            _event.Set();
        }

        /// <summary>
        /// Executors are aborted first and only then is the token cancelled. run then leaves
        /// through its OperationCanceledException catch or its IsCancellationRequested check.
        /// Either way it returns normally, so the continuation usually records Completed, not
        /// Cancelled.
        /// </summary>
        public void Stop()
        {
            if (State != ProjectExecutionState.Running && State != ProjectExecutionState.Paused)
            {
                Trace.TraceWarning("ProjectQueueManager.Stop(): [Hashcode:{0}] Trying to 'Stop' but it's neither 'Running' nor 'Paused'!", GetHashCode());
                return;
            }

            // Invoke "Stop" on all executors
            stopAllExecutors();

            if (m_cancellationToken != null)
            {
                m_cancellationToken.Cancel();
            }
        }

        /// <summary>
        /// All executors are aborted and cleared before the gate is reset. The loop blocks at its
        /// next Wait and creates no executors until Resume sets the gate again.
        /// </summary>
        public void Pause()
        {
            if (State != ProjectExecutionState.Running)
            {
                Trace.TraceWarning("ProjectQueueManager.Pause(): [Hashcode:{0}] Trying to 'Running' but it's NOT 'Running'!", GetHashCode());
                return;
            }

            //Execute 'Stop()' on all scheduled project(s)
            stopAllExecutors();

            lock (m_projectStateAccessLock)
            {
                if (_event.IsSet)
                {
                    _event.Reset();
                    setCurrentState(ProjectExecutionState.Paused);
                }
                else
                {
                    Trace.TraceWarning("ProjectQueueManager.Pause(): [Hashcode:{0}] Trying to signal but it's already in signaled state!", GetHashCode());
                }
            }
        }

        /// <summary>
        /// Setting the gate lets the loop poll again, and its next pass starts executors for all
        /// eligible containers.
        /// </summary>
        public void Resume()
        {
            if (State != ProjectExecutionState.Paused)
            {
                Trace.TraceWarning("ProjectQueueManager.Resume(): [Hashcode:{0}] Trying to 'Resume' but it's NOT 'Running'!", GetHashCode());
                return;
            }

            lock (m_projectStateAccessLock)
            {
                if (!_event.IsSet)
                {
                    _event.Set();
                    setCurrentState(ProjectExecutionState.Running);
                }
                else
                {
                    Trace.TraceWarning("ProjectQueueManager.Pause(): [Hashcode:{0}] Trying to 'Reset' but it's already in 'Reset' state!", GetHashCode());
                }
            }
        }

        /// <summary>
        /// Does nothing if the container is already flagged paused or CanProjectExecutionBePaused
        /// returns false. The flag is written first, so a failed write leaves uploads and the
        /// executor untouched. Once the flag is stored, getContainersToIgnore excludes this
        /// container on later polls.
        /// </summary>
        public void Pause(long projectId)
        {
            if (isContainerPausedInDatabase(projectId) || !this.CanProjectExecutionBePaused(projectId))
            {
                Trace.TraceWarning("Job Execution Process either already set as 'Paused' or 'Folder Creation' job is present for Project/Container having ID:{0}.", projectId);
                return;
            }

            if (!setContainerStateInDatabase(projectId, pauseExecutionForAllJobs: true))
            {
                return;
            }
            m_uploadTracker.CancelAll(projectId);
            // abortExecutor aborts the executor and waits for its pending work, then sleeps in
            // proportion to the remaining executors.
            abortExecutor(projectId);
            // Scaled wait: with 4 executors this sleeps 4 × 20 = 80 ms, and with none it still
            // sleeps 20 ms.
            Thread.Sleep(m_maxWaitingTimeInMSPostAbortOfPE * (m_executors.Count > 0 ? m_executors.Count : 1));
            m_funcToMakeContainerSynced(projectId);
            Trace.TraceInformation("Job Execution Process 'Paused' for Project/Container having ID:{0}.", projectId);
        }
        public bool IsProjectPaused(long projectId)
        {
            return isContainerPausedInDatabase(projectId);
        }

        /// <summary>
        /// Only clears the flag; no executor is started here, and the loop picks the container up
        /// on a later poll once it has a free slot.
        /// </summary>
        public void Resume(long projectId)
        {
            if (!isContainerPausedInDatabase(projectId))
            {
                Trace.TraceWarning("Job Execution Process either already set as 'Not-Paused' or 'Folder Creation' job is present for Project/Container having ID:{0}.", projectId);
                return;
            }

            if (!setContainerStateInDatabase(projectId, pauseExecutionForAllJobs: false))
            {
                return;
            }

            Thread.Sleep(m_maxWaitingTimeInMSPostAbortOfPE * (m_executors.Count > 0 ? m_executors.Count : 1));
            m_funcToMakeContainerSynced(projectId);
            Trace.TraceInformation("Job Execution Process 'In-Progress(Queued)' for Project/Container having ID:{0}.", projectId);
        }
        
        /// <summary>
        /// Returns the negation of the repository's CanContainerbePaused result.
        /// </summary>
        public bool CanProjectExecutionBePaused(long projectId)
        {
            var jobRepository = SyncFrameworkInitializer.DbHelper.JobRepository;
            bool jobsForContainerDeletionPresentInQueue = jobRepository.CanContainerbePaused(projectId);
            return !jobsForContainerDeletionPresentInQueue;
        }

        /// <summary>
        /// Returns -1 with no active user, 0 if the container is paused, 2 if it has any queued
        /// job, and 3 otherwise. Paused wins, so a paused container with queued jobs yields 0.
        /// </summary>
        public int GetProjectSyncStatus(long containerId)
        {
            var userRepository = SyncFrameworkInitializer.DbHelper.UserRepository;
            User user = userRepository.GetActiveUser();
            if (user == null)
                return -1;
            bool isProjectInQueue = SyncFrameworkInitializer.DbHelper.JobRepository.GetJobsByContainerId(containerId).Any();
            bool isPaused = isContainerPausedInDatabase(containerId);
            return isPaused ? 0 : (isProjectInQueue ? 2 : 3); // 2=In-Progress, 3=Completed, 0=Paused
        }

        public void RefreshProjectSyncState(long projectId)
        {
            m_funcToMakeContainerSynced(projectId);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Each iteration waits on the gate, checks for cancellation, polls for new work, logs at
        /// most every 15 seconds, and sleeps 20 ms. Every exit path returns normally.
        /// </summary>
        private void run(CancellationToken token)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            while (true)
            {
                // Wait on signal from Pause/Resume functionality...
                if (_event != null)
                {
                    // Wait(token) throws when Stop cancels while the loop is blocked by a pause;
                    // returning here ends the task normally.
                    try
                    {
                        _event.Wait(token);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                }
                // Covers a cancellation that arrives while the gate is already set, since Wait
                // then returns without throwing.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                enqueueNewProjectJobExecutors();

                // With 20 ms sleeps, roughly 750 iterations pass between log lines.
                if (stopwatch.Elapsed.TotalSeconds >= m_numberOfSecondsToConsiderForLogEntry)
                {
                    Trace.TraceInformation("PQM Hash:{0}, # of executing PE:{1}.", GetHashCode(), m_executors.Count);
                    stopwatch.Restart();
                }
                
                Thread.Sleep(m_maxWaitingTimeInMSPostAbortOfPE);
            }
        }

        /// <summary>
        /// Free slots are the threshold minus the running executors. With a threshold of 3 and 1
        /// running, at most 2 containers are requested, excluding running and paused ones.
        /// </summary>
        private void enqueueNewProjectJobExecutors()
        {
            if (isAbortingAllExecutors)
                return;

            var maxNoOfProjectsToRetrieve = m_projectConcurrencyThreshold - m_executors.Count;
            if (maxNoOfProjectsToRetrieve > 0)
            {
                var containersToIgnore = getContainersToIgnore();
                var projectsToBeExecutedByID = getProjectsToExecute(maxNoOfProjectsToRetrieve, containersToIgnore);
                if (projectsToBeExecutedByID == null || projectsToBeExecutedByID.Count <= 0)
                    return;
                // Lists job counts per container in key order; for example, two containers with 4
                // and 1 jobs give "4,1".
                var jobsToBeExecutedByContainerCount = string.Join(",", System.Array.ConvertAll(projectsToBeExecutedByID.Values.ToArray(), x => x.Length));
                var projectsToBeExecutedByString = string.Join(",", projectsToBeExecutedByID.Keys.ToArray());
                Trace.TraceInformation("ProjectQueueManager [HashCode:{0}]: Creating {1}# of Project Executors with [Containers:{2}; # of Jobs:{3}].", GetHashCode(), projectsToBeExecutedByID.Count, projectsToBeExecutedByString, jobsToBeExecutedByContainerCount);

                foreach (var project in projectsToBeExecutedByID.Keys)
                {
                    var executor = new ProjectJobExecutor(m_uploadTracker, project, projectsToBeExecutedByID[project],
                        m_duplicateDownloadJobNeutralizer, m_funcToMakeContainerSynced);
                    // TryAdd fails if the container already has an executor, and that new executor
                    // is then neither started nor subscribed. The handler is attached before
                    // Start, so a completion raised right away is not missed.
                    if (m_executors.TryAdd(executor.ProjectId, executor))
                    {
                        executor.OnProjectExecutionOver += onProjectExecutionOver;
                        executor.Start();
                    }
                }
            }
        }

        private long[] getContainersToIgnore()
        {
            // Get ID for Containers that should be ignored for job execution in Job Queue i.e. 
            // 1) Containers whose jobs are already in progress
            // 2) Paused containers
            var containersFromExecutorListThatAreInProgress = m_executors.Keys.ToArray();
            // Null when there is no active user; the container is then excluded only if it is in
            // progress.
            var pausedContainers = this.getPausedContainers();

            // The set removes duplicates when a container is both running and paused.
            var containersToBeIgnored = new HashSet<long>();
            if (containersFromExecutorListThatAreInProgress != null)
                containersToBeIgnored.UnionWith(containersFromExecutorListThatAreInProgress);
            if (pausedContainers != null)
                containersToBeIgnored.UnionWith(pausedContainers);

            return containersToBeIgnored.ToArray();
        }
        /// <summary>
        /// Returns at once when nothing is running. The two lambdas raise and lower the aborting
        /// flag around the sweep, and Clear empties the dictionary only after every executor has
        /// been aborted.
        /// </summary>
        private void stopAllExecutors()
        {
            if (m_executors == null || m_executors.Count <= 0)
                return;
            using (new AutoExecuteStartFinishTasks(() => isAbortingAllExecutors = true, () => isAbortingAllExecutors = false))
            {
                // Abort on all Executors
                if (m_executors != null)
                {
                    // Each abortExecutor call sleeps count × 20 ms against the uncleared
                    // dictionary, so 3 executors cost 3 × 60 = 180 ms of sleep in total.
                    foreach (var containerId in m_executors.Keys)
                    {
                        abortExecutor(containerId);
                    }
                }
                m_executors.Clear();
            }
        }
        /// <summary>
        /// Abort and the wait for pending work run under a lock on the dictionary object. The sleep
        /// happens outside that lock, and it is skipped when the container has no executor because
        /// the value then stays -1.
        /// </summary>
        private void abortExecutor(long projectId)
        {
            var waitingTimeInMS = -1;
            IProjectJobExecutor jobExecutor;
            lock (m_executors)
            {
                if (m_executors.TryGetValue(projectId, out jobExecutor))
                {
                    jobExecutor.Abort();
                    jobExecutor.WaitForPendingWorkToComplete();
                    waitingTimeInMS = m_executors.Count * m_maxWaitingTimeInMSPostAbortOfPE;
                }
            }
            if (waitingTimeInMS > 0)
                Thread.Sleep(waitingTimeInMS);
        }

        /// <summary>
        /// Guarded by lock(this), which is separate from the state lock.
        /// </summary>
        private bool isAbortingAllExecutors
        {
            get
            {
                lock (this)
                {
                    return m_isAbortingAllExecutors;
                }
            }
            set
            {
                lock (this)
                {
                    m_isAbortingAllExecutors = value;
                }
            }
        }

        /// <summary>
        /// Raised by an executor when it finishes. Removing it frees a concurrency slot for the
        /// next poll. The error log covers an entry already dropped, for example by
        /// stopAllExecutors, and the sender is disposed either way.
        /// </summary>
        private void onProjectExecutionOver(object sender, EventArgs e)
        {
            if (sender == null || !(sender is IProjectJobExecutor))
            {
                return;
            }
            IProjectJobExecutor initialExecutorInContext = sender as IProjectJobExecutor;

            IProjectJobExecutor executor;
            if (!m_executors.TryRemove(initialExecutorInContext.ProjectId, out executor))
            {
                Trace.TraceError("Failed to remove 'IProjectJobExecutor' [for Container:{0}] object after completing execution from the list of scheduled tasks!", initialExecutorInContext.ProjectId);
            }
            initialExecutorInContext.Dispose();
        }

        /// <summary>
        /// Passes the repository result through unchanged; null or empty is handled by the caller.
        /// </summary>
        private Dictionary<long, Job[]> getProjectsToExecute(int maxNoOfProjectsToRetrieve, long[] containersToIgnore)
        {
            var jobRepository = SyncFrameworkInitializer.DbHelper.JobRepository;
            Dictionary<long, Job[]> result = jobRepository.GetTopNContainersWithJobsForExecution(maxNoOfProjectsToRetrieve, containersToIgnore);
            if (result == null ||
                result.Count <= 0)
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// A normal return from run gives Completed, a body that never ran because of an early
        /// cancellation gives Cancelled, and an unhandled exception gives Faulted. The event is
        /// then disposed, and a later Start creates a new one.
        /// </summary>
        private void cleanUpUponThreadExecutionCompletion(Task task)
        {
            if (task.Status == TaskStatus.RanToCompletion)
            {
                setCurrentState(ProjectExecutionState.Completed);
            }
            else
            {
                setCurrentState(task.IsCanceled ? ProjectExecutionState.Cancelled : ProjectExecutionState.Faulted);
            }

            Trace.TraceWarning("IProjectQueueManager [Hashcode:{0}] Execution terminated! Reason:{1}", GetHashCode(), State);
            Disposable.SafeDispose(ref _event);
        }

        private void setCurrentState(ProjectExecutionState state)
        {
            lock (m_projectStateAccessLock)
            {
                m_currentExecutionState = state;
            }
        }

        /// <summary>
        /// Returns false without writing when there is no active user, when the container is
        /// unknown, or when the write throws. The write uses the container's own UserId, not the
        /// active user's.
        /// </summary>
        private bool setContainerStateInDatabase(long containerId, bool pauseExecutionForAllJobs)
        {
            var dbHelper = SyncFrameworkInitializer.DbHelper;
            var userRepository = dbHelper.UserRepository;
            User user = userRepository.GetActiveUser();
            if (user == null)
                return false;

            var containerRepository = dbHelper.ContainerRepository;
            var container = containerRepository.GetById(containerId);
            if (container == null)
                return false;

            try
            {
                containerRepository.SetJobExecPaused(container.UserId, pauseExecutionForAllJobs, new[] { containerId });
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Failed to set container state to:{0} in database for container ID:{1}!", pauseExecutionForAllJobs ? "Pause" : "Resume", containerId);
                Trace.TraceError("Exception Caught:{0}", ex.Message);
                Trace.TraceError(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// A container counts as paused only when the first returned entry has Value equal to 0; a
        /// null or empty result means not paused.
        /// </summary>
        private bool isContainerPausedInDatabase(long containerId)
        {
            var containerRepository = SyncFrameworkInitializer.DbHelper.ContainerRepository;
            var pausedContainersData = containerRepository.IsContainersInPausedState(m_activeUser.UserId, new[] { containerId });
            if (pausedContainersData == null || pausedContainersData.Length <= 0)
                return false;
            return pausedContainersData[0].Value == 0;
        }

        /// <summary>
        /// Returns null when there is no active user, which getContainersToIgnore tolerates.
        /// </summary>
        private long[] getPausedContainers()
        {
            var dbHelper = SyncFrameworkInitializer.DbHelper;
            var userRepository = dbHelper.UserRepository;
            User user = userRepository.GetActiveUser();
            if (user == null)
                return null;

            var containerRepository = dbHelper.ContainerRepository;
            var pausedContainers = containerRepository.GetPausedContainers(user.UserId);
            return pausedContainers;
        }

        private void onUserStatusChanged(object sender, EventArgs e)
        {
            UserStatusChangedEventArgs args = e as UserStatusChangedEventArgs;
            if (args == null)
            {
                return;
            }

            // Logout or expiry stops the manager; Stop itself does nothing unless the state is
            // Running or Paused.
            if (args.Status == LoginState.NotLoggedIn || args.Status == LoginState.Expired)
            {
                this.Stop();
            }
        }

        private void onJobAdded(object sender, EventArgs e)
        {
            QueueItemEventArgs jobArgs = e as QueueItemEventArgs;
            if (jobArgs == null)
                return;
            // Only creation events carrying a folder-delete job trigger the cleanup.
            if (jobArgs.ChangeType != ChangeType.Create || !this.isJobForContainerDeletion(jobArgs.Job))
                return;
            this.performActionOnRemoteContainerDeletion(jobArgs.Job);
        }
        /// <summary>
        /// Pauses the container if it is not already paused, and gives up with false if it cannot
        /// be paused. It then deletes every other queued job for the container, keeping the
        /// deletion job, and resumes the container, so the deletion job can run. A container that
        /// was already paused beforehand is also resumed here.
        /// </summary>
        private bool performActionOnRemoteContainerDeletion(Job jobForContainerDeletion)
        {
            // Pause any project synchronization in progress for the container and remove
            // all other jobs present on the queue for this container.
            if (!isJobForContainerDeletion(jobForContainerDeletion))
            {
                return false;
            }

            Trace.TraceInformation("Deleting container:{0}, triggered by creation of 'Container Deletion' Job...", jobForContainerDeletion.ContainerId);
            var containerId = jobForContainerDeletion.ContainerId;

            if (!this.IsProjectPaused(containerId))
            {
                bool peCanBeExecutedForContainer = this.CanProjectExecutionBePaused(containerId);
                if (!peCanBeExecutedForContainer)
                {
                    Trace.TraceWarning("Notification received to delete container:{0}, but PE for container can't be executed at this moment!", jobForContainerDeletion.ContainerId);
                    return false;
                }
                this.Pause(containerId);
            }

            var jobRepository = SyncFrameworkInitializer.DbHelper.JobRepository;
            var affectedRows = jobRepository.DeleteJobsForContainerExcept(containerId, new long[] { jobForContainerDeletion.JobId });
            Trace.TraceWarning("{0} # of Jobs deleted from Job Queue for container ID:{1}!", affectedRows, jobForContainerDeletion.ContainerId);

            if (this.IsProjectPaused(containerId))
            {
                this.Resume(containerId);
            }
            // True for any non-negative row count, including 0 when there were no other jobs.
            return affectedRows >= 0;
        }
        private bool isJobForContainerDeletion(Job j)
        {
            // All four conditions must hold: a delete, local-to-remote, in Fetched status, on a
            // folder item.
            return j != null && j.ChangeType == (long)ChangeType.Delete && j.ChangeDirection == (long)ChangeDirection.LocalToRemote &&
                   j.Status == (long)JobStatus.Fetched &&
                   j.ItemType == (long)ItemType.Folder;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Unsubscribing matters because the static events would otherwise keep this instance
        /// reachable, and a later logout event would still call Stop on it.
        /// </summary>
        protected override void doCleanup()
        {
            m_uploadTracker.Dispose();
            EventManager.JobAdded -= onJobAdded;
            EventManager.UserStatusChanged -= onUserStatusChanged;
        }
        #endregion
    }
}
