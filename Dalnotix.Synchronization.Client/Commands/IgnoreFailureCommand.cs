/*
 * Ignores the notification behind one FailureViewModel on a background task, then resets the
 * windows to the settings view and reports the failure id to an optional callback. The calling
 * thread sleeps for half a second between starting the task and changing the windows.
 */
using System;
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Resources;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class IgnoreFailureCommand : ICommand
    {
        #region Delegates
        private event FailureProcessed FailureProcessed;
        #endregion

        #region Constructor
        /// <summary>
        /// Assigning to the event inside the class replaces its handlers, so the passed delegate,
        /// or null, becomes the only subscriber.
        /// </summary>
        internal IgnoreFailureCommand(FailureProcessed processed = null)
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
            FailureViewModel failure = parameter as FailureViewModel;
            if (failure != null)
            {
                // Only the ignore call runs in the task; the sleep, the window changes and the
                // callback all run on the calling thread.
                Task.Factory.StartNew(new Action(() =>
                {
                    NotificationHelper helper = new NotificationHelper();
                    helper.IgnoreNotification(failure.Notification);
                })); 

                //Delay so the ignore has been done before we try and sync.
                Thread.Sleep(500);
                WindowManager.CloseAllBut();
                WindowManager.InvokeSettings();
            }

            // Because this check is outside the earlier block, it must test failure again. The
            // callback gets Failureid after the window changes, without waiting for the background
            // task to finish.
            if (FailureProcessed != null && failure != null)
                FailureProcessed(failure.Failureid);
            
        }

        #endregion
    }
}
