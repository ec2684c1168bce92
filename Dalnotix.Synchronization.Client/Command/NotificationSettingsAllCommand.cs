/*
 * Sets a SettingsViewModel to show all notifications instead of conflicts only, and marks the
 * settings as changed.
 */
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    /// <summary> 
    /// Notification settings to show all command.
    /// </summary> 
    public class NotificationSettingsAllCommand : ICommand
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
            // Marks the settings as changed only when the value really flips; if it is already
            // false, SettingsChanged keeps its current value.
            if (settingsView != null && settingsView.ShowConflictsOnly)
            {
                settingsView.ShowConflictsOnly = false;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    } 
}
