/*
 * Toggles the file publish flag on a SettingsViewModel and marks the settings as pending. Unlike
 * the mode commands, it raises the flag on every call, so two toggles restore the value but leave
 * it marked as changed.
 */
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Common.Models;
namespace Dalnotix.Synchronization.Command
{
    using System;
    using System.Windows.Input;

    public class FilePublishOptionCommand : ICommand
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
                viewModel.FilePublishOption = !viewModel.FilePublishOption;

                viewModel.SettingsChanged = true;
            }
        }
        #endregion
    }
}
