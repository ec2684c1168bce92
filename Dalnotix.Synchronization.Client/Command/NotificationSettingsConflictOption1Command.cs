/*
 * Sets a SettingsViewModel's conflict option to 1 and flags unsaved changes.
 */
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    public class NotificationSettingsConflictOption1Command : ICommand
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
            // When the option is already 1, nothing is set and SettingsChanged keeps its current
            // value.
            if (settingsView != null && settingsView.ConflictOption != 1)
            {
                settingsView.ConflictOption = 1;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    }
}
