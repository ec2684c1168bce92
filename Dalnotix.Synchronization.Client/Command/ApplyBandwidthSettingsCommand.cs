namespace Dalnotix.Synchronization.Command
{
    using System;
    using System.Windows.Input;

    using Dalnotix.Synchronization.Framework.Helpers;
    using Dalnotix.Synchronization.ViewModels;

    /// <summary>
    /// Applies the current Bandwidth management variable values
    /// </summary>
    public class ApplyBandwidthSettingsCommand : ICommand
    {
        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>Always true, this command is always allowed to be executed</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            // A null parameter or one that is not a SettingsViewModel makes the command do
            // nothing.
            SettingsViewModel vm = parameter as SettingsViewModel;
            if (vm != null)
            {

                var settingsHelper = new UserSettingHelper();

                // A missing, zero or negative limit is sent as -1; for example 0 or -5 sends -1,
                // while 250 sends 250. Upload follows the same rule.
                settingsHelper.ChangeDownloadLimit(vm.DownloadLimit == null || vm.DownloadLimit <= 0 ? -1 : (int)vm.DownloadLimit);
                settingsHelper.ChangeUploadLimit(vm.UploadLimit == null || vm.UploadLimit <= 0 ? -1 : (int)vm.UploadLimit);
            }
        }
    }

    /// <summary>
    /// Resets the Upload Bandwidth management variable
    /// </summary>
    public class UploadBandwidthSettingsCommand : ICommand
    {
        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>Always true, this command is always allowed to be executed</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            SettingsViewModel vm = parameter as SettingsViewModel;
            if (vm != null)
            {
                // Only the view model value is cleared here; no limit reaches UserSettingHelper
                // until the apply command runs. The apply command then turns this null into -1.
                vm.UploadLimit = null;
            }
        }
    }

    /// <summary>
    /// Resets the Download Bandwidth management variable
    /// </summary>
    public class DownloadBandwidthSettingsCommand : ICommand
    {
        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>Always true, this command is always allowed to be executed</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            SettingsViewModel vm = parameter as SettingsViewModel;
            if (vm != null)
            {
                // Only the view model value is cleared here. The apply command later sends this
                // null to UserSettingHelper as -1.
                vm.DownloadLimit = null;
            }
        }
    }
}
