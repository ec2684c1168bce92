/*
 * Three commands that each set a SettingsViewModel's DownloadSettingOption to one DownloadSetting
 * value: download only, upload only, or both. The view model stores the option as a long, so each
 * enum value is cast before it is compared or assigned. Each command changes something only when
 * the stored value differs from its target. In that case it also sets SettingsChanged, which
 * ApplyNotificationSettingsCommand later clears after a successful save. A parameter of any other
 * type is ignored.
 */
using System;
using System.Windows.Input;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.Command
{
    /// <summary> 
    /// Notification settings to download only command command.
    /// </summary> 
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
            ViewModels.SettingsViewModel settingsView = parameter as ViewModels.SettingsViewModel;
            // Casting to long lets the enum be compared with the view model's long field; an equal
            // value leaves SettingsChanged as it is.
            if (settingsView != null && settingsView.DownloadSettingOption != (long)DownloadSetting.DownloadOnly)
            {
                settingsView.DownloadSettingOption = (long)DownloadSetting.DownloadOnly;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    }
    
    /// <summary> 
    /// Notification settings to upload only command.
    /// </summary> 
    public class DownloadSettingsUploadOnlyCommand : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            ViewModels.SettingsViewModel settingsView = parameter as ViewModels.SettingsViewModel;
            // Same guard as the other download commands: nothing happens when the option is
            // already UploadOnly.
            if (settingsView != null && settingsView.DownloadSettingOption != (long)DownloadSetting.UploadOnly)
            {
                settingsView.DownloadSettingOption = (long)DownloadSetting.UploadOnly;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    }
    
    /// <summary> 
    /// Notification settings download & upload command.
    /// </summary> 
    public class DownloadSettingsDownloadAndUploadCommand : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            ViewModels.SettingsViewModel settingsView = parameter as ViewModels.SettingsViewModel;
            // Nothing happens when the option is already DownloadAndUpload, so selecting the
            // current choice again does not mark the settings as changed.
            if (settingsView != null && settingsView.DownloadSettingOption != (long)DownloadSetting.DownloadAndUpload)
            {
                settingsView.DownloadSettingOption = (long)DownloadSetting.DownloadAndUpload;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    }
}
