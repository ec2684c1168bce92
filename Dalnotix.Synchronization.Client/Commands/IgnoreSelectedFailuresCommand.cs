/*
 * Ignores every selected failure in a FailuresViewModel, one at a time on a single background
 * task, then resets the windows to the settings view. After each ignore, the task pauses and
 * reports that failure's id to an optional callback. The window changes run at once on the calling
 * thread and do not wait for the loop.
 */
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class IgnoreSelectedFailuresCommand : ICommand
    {
        #region Delegates
        private event FailureProcessed FailureProcessed;
        #endregion

        #region Constructor
        internal IgnoreSelectedFailuresCommand(FailureProcessed processed = null)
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
            FailuresViewModel failuresvm = parameter as FailuresViewModel;
            if (failuresvm != null)
            {
                // Both the selection filter and the callbacks run on the background thread, not
                // the thread that called Execute.
                Task.Factory.StartNew(new Action(() =>
                {
                    // Selection is read lazily as the loop runs. With three selected failures, the
                    // task spends at least 1.5 seconds in pauses. If none are selected, the task
                    // ends at once and the callback is never called.
                    foreach (FailureViewModel failure in failuresvm.Failures.Where(c => c.Selected))
                    {
                        NotificationHelper helper = new NotificationHelper();
                        helper.IgnoreNotification(failure.Notification);

                        //Delay so the ignore has been done before we try the next ignore.
                        Thread.Sleep(500);

                        // The callback runs once per selected failure, after that failure's ignore
                        // call and pause.
                        if (FailureProcessed != null)
                            FailureProcessed(failure.Failureid);
                    }
                }));

                // These run as soon as the task is started, so the settings view can appear while
                // ignores are still in progress.
                WindowManager.CloseAllBut();
                WindowManager.InvokeSettings();
            }
        }
        #endregion
    }
}
