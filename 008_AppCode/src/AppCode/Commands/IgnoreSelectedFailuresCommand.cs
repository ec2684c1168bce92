/*
 * Ignores each selected failure of a FailuresViewModel one at a time on a single background task.
 * It reports every processed failure's id through the optional callback. Execute returns as soon
 * as the task is started.
 */
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Framework.Helpers;
using System.Linq;

namespace Dalnotix.Synchronization.Commands
{
    using System;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using System.Threading;
    using Dalnotix.Synchronization.Framework.Helpers;
    using Dalnotix.Synchronization.ViewModels;

    public class IgnoreSelectedFailuresCommand : ICommand
    {
        private FailureProcessed _FailureProcessed;
        internal IgnoreSelectedFailuresCommand(FailureProcessed processed = null)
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
                Task.Factory.StartNew(() =>
                {
                    // The Where query runs lazily inside the task, so selection is read on the
                    // worker thread during enumeration, not at the moment the command was invoked.
                    var failures = viewModel.Failures.Where(c => c.Selected);
                    foreach (FailureViewModel failure in failures)
                    {
                        new NotificationHelper().IgnoreNotification(failure.Notification);
                        // A 500 ms pause follows each failure, so three selected failures take at
                        // least 1.5 s in total.
                        Thread.Sleep(500);
                        // The callback runs on the worker thread once per failure, after that
                        // failure's ignore call has returned.
                        if (this._FailureProcessed != null)
                        {
                            this._FailureProcessed(failure.Failureid);
                        }
                    }
                });
            }
        }
        #endregion
    }
}
