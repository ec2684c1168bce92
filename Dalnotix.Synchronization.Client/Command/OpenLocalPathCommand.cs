using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;
using Alphaleonis.Win32.Filesystem;
using System;
using System.Diagnostics;
using System.Windows.Input;
using Dalnotix.Synchronization.Resources;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// OpenLocalPathCommand
    /// </summary>
    public class OpenLocalPathCommand : ICommand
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
            // A null setting matches neither branch below, so the command then does nothing at
            // all.
            UserSettingsProxy settings = new UserSettingHelper().GetActiveUserSetting();
            if (settings != null && !string.IsNullOrEmpty(settings.LocalPath))
            {
                // Requirement #134404: Go to Sync. path when clicking on "Sync Local Folder" and path exists
                if (!SyncFrameworkInitializer.IsRootPathAvailable)
                {
                    WindowManager.ErrorDialog(StringTable.RootPathNotAvailableError);
                    return;
                }

                // The root path is checked first, so a missing local folder is only recreated
                // while the root is available.
                if (!Directory.Exists(settings.LocalPath))
                {
                    try
                    {
                        // Any failure to create the folder shows the same root-path error and
                        // stops, instead of propagating the exception.
                        Directory.CreateDirectory(settings.LocalPath);
                    }
                    catch (Exception)
                    {
                        WindowManager.ErrorDialog(StringTable.RootPathNotAvailableError);
                        return;
                    }
                }

                // UseShellExecute opens the folder through the shell rather than trying to run the
                // path as a program.
                Process.Start(new ProcessStartInfo(settings.LocalPath) { UseShellExecute = true });
            }
            else if (settings != null && string.IsNullOrEmpty(settings.LocalPath))
            {
                // Reached only with an existing setting whose LocalPath is null or empty.
                WindowManager.ErrorDialog(StringTable.SelectLocalPath);
            }
        }
    }
}
