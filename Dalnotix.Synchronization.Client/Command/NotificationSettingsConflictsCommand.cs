/*
 * Sets a SettingsViewModel to show conflict notifications only, and marks the settings as changed.
 */
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    /// <summary> 
    /// Notification settings to show conflicts only command.
    /// </summary> 
    public class NotificationSettingsConflictsCommand : ICommand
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
            // Acts only when the value is currently false, so repeated clicks do not change
            // SettingsChanged.
            if (settingsView != null && !settingsView.ShowConflictsOnly)
            {
                settingsView.ShowConflictsOnly = true;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    } 
}
