/*
 * Selects the download-only mode on a SettingsViewModel and marks the settings as pending, so that
 * applying them writes the new mode.
 */
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Command;
namespace Dalnotix.Synchronization.Command
{
    using System;
    using System.Windows.Input;

    public class DownloadSettingsDownloadOnlyCommand : ICommand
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
            // The option is compared as the enum member's hash code cast to long. Picking the mode
            // that is already set changes nothing and raises no flag.
            if (viewModel != null && viewModel.DownloadSettingOption != (long)Common.Models.DownloadSetting.Download.GetHashCode())
            {
                viewModel.DownloadSettingOption = (long)Common.Models.DownloadSetting.Download.GetHashCode();
                viewModel.SettingsChanged = true;
            }
        }
        #endregion
    }
}
