/*
 * Ignores one failure's notification on a background task. It then reports the failure's id
 * through the callback given at construction, if one was supplied.
 */
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Commands
{
    using System;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using System.Threading;

    public class IgnoreFailureCommand : ICommand
    {
        private FailureProcessed _FailureProcessed;
        internal IgnoreFailureCommand(FailureProcessed processed = null)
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
            FailureViewModel viewModel = parameter as FailureViewModel;
            if (viewModel != null)
            {
                Task.Factory.StartNew(() =>
                {
                    new NotificationHelper().IgnoreNotification(viewModel.Notification);
                });
                // Blocks the calling thread for 500 ms. The task is not awaited, so this pause is
                // the only spacing between starting the ignore and running the callback.
                Thread.Sleep(500);
            }
            // Skipped when the parameter is not a FailureViewModel or when no callback was
            // supplied.
            if(viewModel != null && this._FailureProcessed != null)
            {
                this._FailureProcessed(viewModel.Failureid);
            }
        }
        #endregion
    }
}
