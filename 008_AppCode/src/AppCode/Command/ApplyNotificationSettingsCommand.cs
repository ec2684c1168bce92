/*
 * Writes the edited settings in a SettingsViewModel to storage through UserSettingHelper. It
 * clears the view model's pending-change flag only when every write succeeds. The download setting
 * is written first; if that write fails, an error dialog is shown and nothing else is written.
 */
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Command;
namespace Dalnotix.Synchronization.Command
{
    using System;
    using System.Windows.Input;
    using Dalnotix.Synchronization.Framework.Helpers;

    public class ApplyNotificationSettingsCommand : ICommand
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
                var changed = false;
                var userSettingHelper = new UserSettingHelper();
                if (!userSettingHelper.ChangeDownloadSetting(viewModel.DownloadSettingOption))
                {
                    WindowManager.ErrorDialog(Synchronization.Resources.StringTable.ChangeDownloadSettingsError);
                    return;
                }

                // Each later helper call still runs after an earlier one fails, because the call
                // is evaluated before the ternary picks changed or false. Any single failure
                // leaves changed false.
                changed  = userSettingHelper.ChangeConflict(viewModel.ConflictOption);
                // Notification code: shown and conflicts-only gives 2, shown for all items gives
                // 0, not shown gives 4.
                changed = userSettingHelper.ChangeNotification(viewModel.ShowNotification ? viewModel.ShowConflictsOnly ? 2 : 0 : 4) ? changed : false;
                changed = userSettingHelper.ChangeMarkupSetting(viewModel.MarkupSetting) ? changed : false;
                changed = userSettingHelper.ChangeFilePublishOption(viewModel.FilePublishOption) ? changed : false;
                if (changed)
                    viewModel.SettingsChanged = false;
            }
        }
        #endregion
    }
}
