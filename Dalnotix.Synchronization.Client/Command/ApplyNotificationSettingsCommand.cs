/*
 * Saves the edited settings held by a SettingsViewModel and announces the change. The download
 * setting is saved first, then the upload preference with the user's selected list, then the
 * conflict option, then the notification mode. A failed download or upload step shows an error and
 * stops there, so none of the later settings are saved and no change event is raised.
 */
using System;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Common.Eventing;

namespace Dalnotix.Synchronization.Command
{
    /// <summary> 
    /// Apply notification settings command.
    /// </summary> 
    public class ApplyNotificationSettingsCommand : System.Windows.Input.ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Any other parameter type leaves this null, and the command then does nothing.
            SettingsViewModel settingsView = parameter as SettingsViewModel;
            if (settingsView != null)
            {
                UserSettingHelper userSettingHelper = new UserSettingHelper();

                if (!userSettingHelper.ChangeDownloadSetting(settingsView.DownloadSettingOption))
                {
                    WindowManager.ErrorDialog(StringTable.ChangeDownloadSettingsError);
                    return;
                }

                if (!userSettingHelper.ChangeUploadPreference(settingsView.UploadPreferenceOption, settingsView.UserSelectedList))
                {
                    WindowManager.ErrorDialog(StringTable.UploadPreferenceInvalid);
                    return;
                }

                // The result of ChangeConflict is not checked, so the notification step runs
                // whether or not it succeeds.
                userSettingHelper.ChangeConflict(settingsView.ConflictOption);

                // The notification code is 4 when notifications are off, and otherwise 2 for
                // conflicts only or 0 for all. For example, ShowNotification true with
                // ShowConflictsOnly false gives 0. Only a successful save clears SettingsChanged.
                if (userSettingHelper.ChangeNotification(settingsView.ShowNotification ? settingsView.ShowConflictsOnly ? 2 : 0 : 4))
                {
                    settingsView.SettingsChanged = false;
                }
                // This event is raised even when ChangeNotification returns false, but it is never
                // reached after an early return.
                EventManager.NotifyPreferenceSettingsChange(this);
            }
        }
        #endregion
    }
}
