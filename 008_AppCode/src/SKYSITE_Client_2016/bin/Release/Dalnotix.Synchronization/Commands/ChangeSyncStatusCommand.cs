/*
 * Toggles pause or resume for one project container. Execute accepts only a ContainerViewModel,
 * and toggleContainerState checks that the pause/resume button is enabled and the queue manager
 * exists. It then pauses a running project or resumes a paused one, asking for a password first
 * when IsPasswordValid is 0. The Pause or Resume call runs on a BackgroundWorker, with the button
 * disabled before it and re-enabled after it.
 */
namespace Dalnotix.Synchronization.Command
{
	#region Namespace occupied

	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows;

	using Dalnotix.Synchronization;
	using Dalnotix.Synchronization.Commands;
	using Dalnotix.Synchronization.Common;
	using Dalnotix.Synchronization.Common.Models;
	using Dalnotix.Synchronization.Framework;
	using Dalnotix.Synchronization.Framework.Helpers;
	using Dalnotix.Synchronization.Helpers;
	using Dalnotix.Synchronization.Resources;
	using Dalnotix.Synchronization.ViewModels;

	using System.Collections.Generic;
	using Dalnotix.Synchronization.Framework.JobExecutors;


	#endregion

	/// <summary>
	/// ccode for ChangeSyncStatusCommand
	/// </summary>
	public sealed class ChangeSyncStatusCommand : System.Windows.Input.ICommand
	{
		#region Events

		public event EventHandler CanExecuteChanged;

		#endregion Events

		#region InterfaceMethod
		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			var vm = parameter as Dalnotix.Synchronization.ViewModels.ContainerViewModel;
			if (vm == null)
			{
				return;
			}

			// #207643 Used Queue-Worker thread to give Start/Stop project syncing commands.
			toggleContainerState(vm);
		}
		#endregion InterfaceMethod

		private void toggleContainerState(ContainerViewModel vm)
		{
			// The button is disabled while an earlier toggle runs (see below), so a click during
			// that time only shows ProjectStateCant with the container name.
			if (!vm.EnablePEPauseResumeButton)
			{
				WindowManager.ErrorDialog(string.Format(StringTable.ProjectStateCant, vm.ContainerName));
				return;
			}
			long pid = vm.ContainerId;

			if (WorkerQueueManager.Instance == null || WorkerQueueManager.Instance.QueueManager == null)
			{
				Trace.TraceWarning("QueueManager not started yet!");
				return;
			}
			var qMgr = WorkerQueueManager.Instance.QueueManager;

			if (!qMgr.IsProjectPaused(pid))
			{
				// Disabled on the calling thread before the worker starts, so repeated clicks are
				// rejected at once.
				vm.EnablePEPauseResumeButton = false;
				callLongRunningApi(vm, qMgr, (x)=>
					{
						x.Pause(pid);
					},
				   (m) =>
				   {
						m.EnablePEPauseResumeButton = false;
				   },
					(m) =>
					{
						m.EnablePEPauseResumeButton = true;
					});
			}
			else
			{
				// A value of 0 opens the password window instead of resuming; the resume waits for
				// that window's flow.
				if (vm.IsPasswordValid == 0)
				{
					WindowManager.InvokePasswordWindow(vm);
				}
				else
				{
					vm.EnablePEPauseResumeButton = false;
					callLongRunningApi(vm, qMgr, (x) =>
					{
						x.Resume(pid);
					},
					(m) =>
					{
						m.EnablePEPauseResumeButton = false;
					},
					(m) =>
					{
						m.EnablePEPauseResumeButton = true;
					});
				}
			}
		}

		// Sends API calls in another thread , & returns without waiting for completion.
		private void callLongRunningApi<T>(T vm, IProjectQueueManager pqm, Action<IProjectQueueManager> longRunningTask, Action<T> actionPreExec, Action<T> actionPostExec) where T:class
		{
			// Do the long running work on background thread, so as to make UI response.
			BackgroundWorker worker = new BackgroundWorker();
			// The pre-action, task and post-action run in that order on the worker thread. If
			// Pause or Resume throws, the error is traced and the post-action is skipped, so the
			// button stays disabled.
			worker.DoWork += delegate(object o, DoWorkEventArgs ea)
			{
				try
				{
					// Unpacks the two-element array passed to RunWorkerAsync: [0] is the view
					// model and [1] the queue manager.
					object[] objtype = ea.Argument as object[];
					var viewModel = (objtype[0] as T);
					var projQueueManager = (objtype[1] as IProjectQueueManager);

					actionPreExec(viewModel);
					longRunningTask(projQueueManager);
					actionPostExec(viewModel);

					ea.Result = objtype; //sets a cross thread object.
				}
				catch (Exception exp)
				{
					Trace.TraceError("Error encountered when setting Pause/Resume state for PE!");
					Trace.TraceError("{0}", exp.Message);
					Trace.TraceError("{0}", exp.StackTrace);
				}
			};

			worker.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs ea)
			{
			};

			worker.RunWorkerAsync(new object[] { vm, pqm });
		}
	}
}
