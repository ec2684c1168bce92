/*
 * Flips the IsSSO flag on the SettingsViewModel given as the command parameter, so each execution
 * switches single sign-on status. The command always reports itself executable and never raises
 * CanExecuteChanged.
 */
using System;
using System.Windows.Input;
using Dalnotix.Synchronization.ViewModels;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// Component for toggling sso status 
    /// </summary>
    public class ToggleSsoStatusCommand : ICommand
    {   
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SettingsViewModel svm = parameter as SettingsViewModel;
            svm.IsSSO=!svm.IsSSO;

        }
    }
}
