/*
 * Resolves every conflict in a container in favor of the server copy. A background task runs
 * ConflictResolutionHelper.DownloadAllServerVersion for the ConflictsViewModel's ContainerId and
 * then closes the conflicts view. Meanwhile the calling thread immediately closes the other
 * windows and opens settings, without waiting for the download.
 */
using System;
using System.Windows.Input;
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.Framework.Helpers;
using System.Threading.Tasks;

namespace Dalnotix.Synchronization.Commands
{
    public class KeepAllServerVersionCommand : ICommand
    {
        private event ConflictProcessed ConflictProcessed;
        public event EventHandler CanExecuteChanged;

        internal KeepAllServerVersionCommand(ConflictProcessed processed = null)
        {
            ConflictProcessed = processed;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var conflictsvm = parameter as ConflictsViewModel;
            if (null != conflictsvm)
            {
                // The download and CloseConflictsView run on a thread-pool thread, so the two
                // WindowManager calls below usually run before the download finishes.
                Task.Factory.StartNew(() =>
                {
                    new ConflictResolutionHelper().DownloadAllServerVersion(conflictsvm.ContainerId);
                    WindowManager.CloseConflictsView();
                });
                WindowManager.CloseAllBut(null);
                WindowManager.InvokeSettings();
            }
        }
    }
}
