using Dalnotix.Synchronization.Framework.Helpers;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// RecentActivityCommand
    /// </summary>
    public class RecentActivityCommand : ICommand
    {
        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Occurs when [can execute changed].
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Executes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void Execute(object parameter)
        {
            // The activities window opens only when an active user setting exists and its
            // LocalPath is not null or empty. Otherwise the click does nothing.
            UserSettingsProxy settings = new UserSettingHelper().GetActiveUserSetting();
            if (settings != null && !string.IsNullOrEmpty(settings.LocalPath))
            {
                WindowManager.InvokeActivities();
            }
        }
    }
}
