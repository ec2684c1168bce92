/*
 * Ignores every failure notification for a FailuresViewModel's container, then resets the windows
 * back to the settings view. The ignore runs on a background task, and the window changes happen
 * at once on the calling thread without waiting for it. A parameter of any other type does
 * nothing.
 */
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class IgnoreAllFailuresCommand : ICommand
    {
        #region Delegates
        private event FailureProcessed FailureProcessed;
        #endregion

        #region Constructor
        internal IgnoreAllFailuresCommand(FailureProcessed processed = null)
        {
            FailureProcessed = processed;
        }
        #endregion

        #region ICommand Implementation
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // FailuresCount is read only for the trace message; the ignore itself works on
            // ContainerId, not on the individual failures.
            FailuresViewModel failuresvm = parameter as FailuresViewModel;
            if (failuresvm != null)
            {
                //Inform
                Trace.TraceInformation("Ignoring {0} number of notifications.", failuresvm.FailuresCount);
                
                //Do this at the container level
                Task.Factory.StartNew(new Action(() =>
                {
                    // A new helper is created inside the task, so it is used only on that
                    // background thread.
                    NotificationHelper helper = new NotificationHelper();
                    helper.IgnoreAllNotifications(failuresvm.ContainerId);
                }));

                // These run right after the task is started, so the settings view can open before
                // the container's notifications are ignored.
                WindowManager.CloseFailuresView();
                WindowManager.CloseAllBut();
                WindowManager.InvokeSettings();
            }
        }
        #endregion
    }
}
