/*
 * Applies the ConflictsViewModel's AllSelected value to every conflict on a background task.
 * GroupSelection is set to true around each conflict's Selected assignment and reset to false
 * afterwards. AnySelected is set to match AllSelected on the calling thread.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.ViewModels;
using System.Linq;

namespace Dalnotix.Synchronization.Commands
{
    public class SelectAllChangedCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var conflictsvm = parameter as ConflictsViewModel;
            if (null != conflictsvm)
            {
                Task.Factory.StartNew(() =>
                    {
                        // ToList takes a snapshot, so the loop works on the conflicts present when
                        // the task starts.
                        conflictsvm.Conflicts.ToList().ForEach((c) =>
                        {
                            c.GroupSelection = true;
                            c.Selected = conflictsvm.AllSelected;
                            c.GroupSelection = false;
                        });
                    }
                );
                // This runs at once, usually before the background loop has updated each conflict.
                conflictsvm.AnySelected = conflictsvm.AllSelected;
            }
        }

     
    }
}
