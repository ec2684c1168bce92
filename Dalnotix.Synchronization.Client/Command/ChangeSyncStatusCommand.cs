/*
 * Pauses or resumes syncing for the container behind a ContainerViewModel command parameter. The
 * toggle checks the view model's button flag, then asks the shared queue manager whether the
 * project is paused to choose Pause or Resume. The chosen call runs on a BackgroundWorker, which
 * clears the flag and only sets it back to true after the call returns without throwing. Errors
 * are traced, not rethrown.
 */
namespace Dalnotix.Synchronization.Command
{
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using Dalnotix.Synchronization.Framework;
    using Dalnotix.Synchronization.Framework.JobExecutors;
    using Dalnotix.Synchronization.Resources;
    using Dalnotix.Synchronization.ViewModels;

    /// <summary>
    /// Command to set pause/resume sync for a container
    /// </summary>
    public sealed class ChangeSyncStatusCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// occurs when CanExecute changes
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Does command execution on container change sync state
        /// </summary>
        /// <param name="parameter">Container view model</param>
        /// <returns>Can execute return value</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Executes command
        /// </summary>
        /// <param name="parameter">Container view model</param>        
        public void Execute(object parameter)
        {
            ContainerViewModel vm = parameter as ContainerViewModel;

            if (vm == null)
            {
                return;
            }

            this.toggleContainerState(vm);
        }

        private void toggleContainerState(ContainerViewModel vm)
        {
            // A false flag means a previous pause or resume may still be running, so the user gets
            // an error dialog instead of a second request.
            if (vm.EnablePEPauseResumeButton == false)
            {
                WindowManager.ErrorDialog(string.Format(StringTable.ProjectStateCant, vm.ContainerName));
            }
            else
            {
                var containerId = vm.ContainerId;
                // If the singleton or its queue manager is not created yet, only a warning is
                // traced and the flag stays as it was.
                if (WorkerQueueManager.Instance == null || WorkerQueueManager.Instance.QueueManager == null)
                {
                    Trace.TraceWarning("QueueManager not started yet!");
                    return;
                }
                
                IProjectQueueManager pqm = WorkerQueueManager.Instance.QueueManager;
                // The current paused state picks the direction: a running project is paused, a
                // paused one is resumed.
                if (!pqm.IsProjectPaused(containerId))
                {
                    // Clearing the flag here, before the worker starts, blocks a repeated click at
                    // once, since the worker's own pre-execute action runs later on another
                    // thread.
                    vm.EnablePEPauseResumeButton = false;
                    this.callLongRunningApi(
                        vm,
                        pqm,
                        x => x.Pause(containerId),
                        m => { m.EnablePEPauseResumeButton = false; },
                        m => { m.EnablePEPauseResumeButton = true; });
                }
                else
                {
                    vm.EnablePEPauseResumeButton = false;
                    this.callLongRunningApi(
                        vm,
                        pqm,
                        x => x.Resume(containerId),
                        m => { m.EnablePEPauseResumeButton = false; },
                        m => { m.EnablePEPauseResumeButton = true; });
                }
            }
        }

        /// <summary>
        /// Runs the pre-execute action, the task and the post-execute action in that order on a
        /// worker thread. If the task throws, the post-execute action is skipped and the flag keeps
        /// the false value set earlier.
        /// </summary>
        private void callLongRunningApi<T>(T vm, IProjectQueueManager pqm, Action<IProjectQueueManager> longRunningTask, Action<T> actionPreExec, Action<T> actionPostExec) where T : class
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (o, ea) =>
            {
                try
                {
                    // The view model and queue manager are read back by position from the array
                    // packed when the worker starts.
                    object[] args = ea.Argument as object[];
                    T actPane = args[0] as T;
                    IProjectQueueManager ipqm = args[1] as IProjectQueueManager;

                    // pre-execute actions
                    actionPreExec(actPane);

                    // execute the long running task
                    longRunningTask(ipqm);

                    // post execute actions
                    actionPostExec(actPane);

                    ea.Result = args;
                }
                catch (Exception ex)
                {
                    // Exceptions from any of the three actions are caught here and logged with
                    // message and stack trace.
                    Trace.TraceError("Error encountered when setting Pause/Resume state for PE!");
                    Trace.TraceError("{0}", ex.Message);
                    Trace.TraceError("{0}", ex.StackTrace);
                }
            };

            bw.RunWorkerCompleted += (o, ea) =>
            {
            };

            bw.RunWorkerAsync(new object[] { vm, pqm });
        }
    }
}
