/*
 * Three commands that each set a SettingsViewModel's UploadPreferenceOption to one
 * UploadPreference value: allow all, allow selected, or ignore selected. The option is stored as a
 * long, so each enum value is cast before it is compared or assigned. Each command acts only when
 * the stored value differs from its target, and then also sets SettingsChanged.
 * ApplyNotificationSettingsCommand later checks the chosen preference together with the view
 * model's UserSelectedList.
 */
using System;
using System.Windows.Input;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.Command
{
    /// <summary> 
    /// Notification settings to allow all files command.
    /// </summary> 
    public class UploadPreferenceAllowAllCommand : ICommand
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
            // An equal value leaves both the option and SettingsChanged untouched; a parameter of
            // another type is ignored.
            if (settingsView != null && settingsView.UploadPreferenceOption != (long)UploadPreference.AllowAll)
            {
                settingsView.UploadPreferenceOption = (long)UploadPreference.AllowAll;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    }
    
    /// <summary> 
    /// Notification settings to allow selected files command.
    /// </summary> 
    public class UploadPreferenceAllowSelectedCommand : ICommand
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
            // Nothing happens when AllowSelected is already chosen, so selecting it again does not
            // mark the settings as changed.
            if (settingsView != null && settingsView.UploadPreferenceOption != (long)UploadPreference.AllowSelected)
            {
                settingsView.UploadPreferenceOption = (long)UploadPreference.AllowSelected;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    }
    
    /// <summary> 
    /// Notification settings to ignore selected files command.
    /// </summary> 
    public class UploadPreferenceIgnoreSelectedCommand : ICommand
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
            // Nothing happens when IgnoreSelected is already chosen, so selecting it again does
            // not mark the settings as changed.
            if (settingsView != null && settingsView.UploadPreferenceOption != (long)UploadPreference.IgnoreSelected)
            {
                settingsView.UploadPreferenceOption = (long)UploadPreference.IgnoreSelected;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    }
}
