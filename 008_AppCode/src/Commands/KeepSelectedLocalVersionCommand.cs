/*
 * Keeps the local version of every conflict that the user selected in a ConflictsViewModel.
 * Execute starts a task and returns at once. The task uploads each selected conflict's
 * Notification through one shared ConflictResolutionHelper. After each upload it passes that
 * conflict's ConflictId to the optional ConflictProcessed callback.
 */
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System.Threading.Tasks;
using System;
using System.Linq;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class KeepSelectedLocalVersionCommand : ICommand
    {
        private event ConflictProcessed ConflictProcessed;

        internal KeepSelectedLocalVersionCommand(ConflictProcessed processed = null)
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
                    ConflictResolutionHelper conflictResHelper = new ConflictResolutionHelper();
                    foreach (ConflictViewModel conflict in conflictsvm.Conflicts.Where(c => c.Selected))
                    {
                        conflictResHelper.UploadLocalVersion(conflict.Notification);
                        // The callback runs on the task's thread, not the caller's. It runs once
                        // per conflict, in the order the Conflicts collection yields them.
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
