/*
 * Sets every failure's selection to the view model's AllSelected value on a background task.
 * GroupSelection brackets each assignment in the same way as the conflicts version. AnySelected is
 * then set to false on the calling thread, whether AllSelected is true or false.
 */
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class SelectAllFailuresChangedCommand : ICommand
    {

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var failuresvm = parameter as FailuresViewModel;
            if (failuresvm != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // ToList takes a snapshot, so the background loop walks a fixed copy of
                    // Failures.
                    failuresvm.Failures.ToList().ForEach(c =>
                    {
                        c.GroupSelection = true;
                        c.Selected = failuresvm.AllSelected;
                        c.GroupSelection = false;
                    });
                });
                // This is false in both cases, unlike the conflicts command, which copies
                // AllSelected.
                failuresvm.AnySelected = false;
            }
        }

        #endregion
    }
}
