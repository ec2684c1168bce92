/*
 * Ignores every notification of a failures container in the background and closes the failures
 * window right away. Execute logs the failure count, starts the ignore work on a task and returns
 * without waiting for it.
 */
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Commands
{
    using System;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using System.Diagnostics;

    public class IgnoreAllFailuresCommand : ICommand
    {
        private FailureProcessed _FailureProcessed;
        /// <summary>
        /// The callback is optional and defaults to null; it is only stored here.
        /// </summary>
        internal IgnoreAllFailuresCommand(FailureProcessed processed = null)
        {
            this._FailureProcessed = processed;
        }
        private event FailureProcessed FailureProcessed;
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            FailuresViewModel viewModel = parameter as FailuresViewModel;
            if (viewModel != null)
            {
                Trace.TraceInformation("Ignoring {0} number of notifications.", viewModel.FailuresCount);
                Task.Factory.StartNew(() =>
                {
                    new NotificationHelper().IgnoreAllNotifications(viewModel.ContainerId);
                });
                // Runs on the calling thread immediately after the task starts, so the window can
                // close before the notifications have been ignored.
                WindowManager.CloseFailuresView();
            }
        }
        #endregion
    }
}
