/*
 * Applies the FailuresViewModel's AllSelected value to every failure on a background task.
 * GroupSelection is set to true around each failure's Selected assignment and reset to false
 * afterwards. AnySelected is always set to false on the calling thread, whatever AllSelected is.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.ViewModels;
using System.Linq;
using System.Windows.Controls;

namespace Dalnotix.Synchronization.Commands
{
    public class SelectAllFailuresChangedCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var failuresvm = parameter as FailuresViewModel;
            if (null != failuresvm)
            {
                Task.Factory.StartNew(() =>
                    {
                        // ToList takes a snapshot, so the loop works on the failures present when
                        // the task starts.
                        failuresvm.Failures.ToList().ForEach((c) =>
                        {
                            c.GroupSelection = true;
                            c.Selected = failuresvm.AllSelected;
                            c.GroupSelection = false;
                        });
                    }
                );
                // This runs at once, before the background loop has necessarily finished.
                failuresvm.AnySelected = false;
            }
        }

     
    }
}
