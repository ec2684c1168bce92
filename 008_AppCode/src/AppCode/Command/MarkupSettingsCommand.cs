/*
 * Flips the markup setting of a SettingsViewModel between 0 and 1 and marks the settings as
 * pending for the apply command.
 */
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Command;
namespace Dalnotix.Synchronization.Command
{
    using System;
    using System.Windows.Input;

    public class MarkupSettingsCommand : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SettingsViewModel viewModel = parameter as SettingsViewModel;
            if (viewModel != null)
            {
                // Only 1 becomes 0; any other value, whether 0 or an out-of-range 5, becomes 1.
                // The pending flag is set on every call, even when two clicks restore the original
                // value.
                if (viewModel.MarkupSetting == 1)
                {
                    viewModel.MarkupSetting = 0;
                }
                else
                {
                    viewModel.MarkupSetting = 1;
                }
                viewModel.SettingsChanged = true;
            }
        }
        #endregion
    }
}
