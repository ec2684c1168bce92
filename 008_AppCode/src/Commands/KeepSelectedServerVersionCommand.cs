/*
 * Keeps the server version of every conflict that the user selected in a ConflictsViewModel.
 * Execute hands the work to a task and returns at once. The task downloads each selected
 * conflict's Notification, using a new ConflictResolutionHelper for each conflict. It then reports
 * that conflict's ConflictId to the optional ConflictProcessed callback.
 */
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Dalnotix.Synchronization.Commands
{
    public class KeepSelectedServerVersionCommand : ICommand
    {
        private event ConflictProcessed ConflictProcessed;

        internal KeepSelectedServerVersionCommand(ConflictProcessed processed = null)
        {
            this.ConflictProcessed = processed;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ConflictsViewModel conflictsvm = parameter as ConflictsViewModel;
            if (conflictsvm != null)
            {
                TaskFactory factory = Task.Factory;
                factory.StartNew(() =>
                {
                    // Because Where is evaluated lazily, Selected is read as the loop advances,
                    // and a conflict whose flag is false at that point is skipped.
                    foreach (ConflictViewModel conflict in conflictsvm.Conflicts.Where(c => c.Selected))
                    {
                        ConflictResolutionHelper conflictResHelper = new ConflictResolutionHelper();
                        conflictResHelper.DownloadServerVersion(conflict.Notification);
                        if (this.ConflictProcessed != null)
                        {
                            this.ConflictProcessed(conflict.ConflictId);
                        }
                    }
                });
            }
        }
    }
}
