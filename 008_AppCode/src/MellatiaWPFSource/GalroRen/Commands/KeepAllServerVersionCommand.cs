/*
 * Resolves every conflict in a container by taking the server's copy. Execute starts a thread-pool
 * task and returns at once. On that task, ConflictResolutionHelper downloads all server versions
 * for the ConflictsViewModel's ContainerId, and only after that call returns is the conflicts
 * window closed.
 */
using Dalnotix.Synchronization.Constants;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class KeepAllServerVersionCommand : ICommand
    {
        private event ConflictProcessed ConflictProcessed;
        internal KeepAllServerVersionCommand(ConflictProcessed processed = null)
        {
            ConflictProcessed = processed;
        }


        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Any parameter that is not a ConflictsViewModel is ignored without error.
            var conflicsvm = parameter as ConflictsViewModel;
            if (conflicsvm != null)
            {
                Task.Factory.StartNew(() =>
                    {
                        new ConflictResolutionHelper().DownloadAllServerVersion(conflicsvm.ContainerId);                        
                        // This runs on the background task, after the download call has completed.
                        WindowManager.CloseConflictsView();
                    });
            }
        }
    }
}
