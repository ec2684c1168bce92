using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using Alphaleonis.Win32.Filesystem;
using Dalnotix.Synchronization.Resources;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// MoveLocalPathCommand
    /// </summary>
    public sealed class MoveLocalPathCommand : ICommand
    {
        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // Always returns true; availability is instead enforced by the checks in Execute.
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
            UserSettingHelper helper = new UserSettingHelper();
            // The parameter must be a SettingsViewModel; its members are used without a null
            // check.
            var settings = parameter as SettingsViewModel;

            // A non-default current folder that no longer exists blocks the move before any dialog
            // is shown. The default path is exempt from this check.
            if (settings.LocalPath != Management.DefaultLocalPath && !Directory.Exists(settings.LocalPath))
            {
                WindowManager.ErrorDialog(StringTable.RootPathNotAvailableOnChangeError);
                return;
            }

            // No containers with errors - So it can be synced
            ContainerHelper containerHelper = new ContainerHelper();
            // Moving is refused while any container is still unsynced.
            if (!containerHelper.AreAllContainersSynced())
            {
                // As per bug #2180327
                WindowManager.ErrorDialog(StringTable.AllContainersNotSynced);
                return;
            }

            var folderDialog = new FolderBrowserDialog();
            folderDialog.Description = StringTable.SelectRootFolder;

            // As per bug #2180326
            if (settings.LocalPath != null && settings.LocalPath.Length > 0)
            {
                // The browser opens at the current folder, and the description adds a warning
                // about files in use.
                folderDialog.SelectedPath = settings.LocalPath;
                folderDialog.Description = folderDialog.Description + Environment.NewLine + StringTable.EnsureFilesNotUsed;
            }

            // Set before the modal dialog. The exits that follow clear it again.
            settings.IsBusy = true;
            settings.ReasonForBeingBusy = StringTable.PleaseSelectRoot;

            // Display Browser and Get user selected root folder
            var result = folderDialog.ShowDialog();

            if (result != DialogResult.OK)
            {
                Trace.TraceInformation(@"Sync. Root Folder not selected by user, no action to take!");
                settings.IsBusy = false;
                return;
            }

            // Check selected path exists or not
            if (!Directory.Exists(folderDialog.SelectedPath))
            {
                WindowManager.ErrorDialog(Common.Management.SyncPathDoesNotExistError);
                settings.IsBusy = false;
                return;
            }

            // Defensive code - Should never reach here - But lets ensure we are doing something logical here.
            if (folderDialog.SelectedPath == null || folderDialog.SelectedPath.Length == 0)
            {
                Trace.TraceError(@"Sync. Root Folder never set by user, control should never reach here!");
                return;
            }

            // Repeated after the dialog because the current folder can disappear while the user is
            // choosing.
            if (settings.LocalPath != Management.DefaultLocalPath && !Directory.Exists(settings.LocalPath))
            {
                WindowManager.ErrorDialog(StringTable.RootPathNotAvailableOnChangeError);
                settings.IsBusy = false;
                return;
            }

            // User Tries to set the sync folder as the application folder
            if (settings.LocalPath != null && settings.LocalPath.Length > 0)
            {
                // The move target is the chosen folder plus the application sync folder name. If
                // that name were Sync and the current path were D:\Work\Sync, choosing D:\Work
                // gives D:\Work\sync, which is rejected as the same path.
                string tempUserSelectedPath = Path.Combine(folderDialog.SelectedPath, StringTable.ApplicationNameSyncDirectory.ToLower());
                string tempActiveSyncPath = settings.LocalPath.ToLower();
                // Condition to fulfill Bug 3028: both the paths to be same
                if (string.Compare(tempUserSelectedPath, tempActiveSyncPath, true) == 0)
                {
                    string msg = string.Format(StringTable.PathSame, settings.LocalPath);
                    WindowManager.ErrorDialog(msg);
                    settings.IsBusy = false;
                    return;
                }

                // Rejects a target inside the current folder. Choosing D:\Work\Sync in the example
                // gives D:\Work\Sync\sync. The trailing backslash keeps a sibling such as
                // D:\Work\Sync2 from matching.
                if (tempUserSelectedPath.StartsWith(tempActiveSyncPath + "\\", StringComparison.OrdinalIgnoreCase))
                {
                    string msg =  string.Format(StringTable.InvalidPath,tempUserSelectedPath);
                    WindowManager.ErrorDialog(msg);
                    settings.IsBusy = false;
                    return;
                }
            }

            // Trigger Background worker for moving Sync Path call
            Task.Factory.StartNew(() =>
            {
                // The move runs on a background task, so Execute returns right after starting it.
                moveSyncPathAsync(settings, folderDialog.SelectedPath);
            });
        }

        /// <summary>
        /// moveSyncPath : Utility function to Menu Actions 
        /// </summary>
        /// <param name="userSelectedPath">The user selected path.</param>
        /// <param name="updatedPath">The updated path.</param>
        private bool moveSyncPath(SettingsViewModel settings, string userSelectedPath, out string updatedPath)
        {
            // Returns true only when ChangeLocalFolder succeeds and the resulting folder exists on
            // disk. updatedPath is non-null only in that case.
            UserSettingHelper helper = new UserSettingHelper();
            bool pathExist = false;
            string message = null;
            bool localPathAlreadySet = helper.IsLocalPathSet();

            updatedPath = null;

            //No need to delete the Sync folder if it is selected again and Check if the Sync Path already exist in DB
            if (localPathAlreadySet)
            {
                // Verity that the two paths does not match - Safe Check...
                pathExist = helper.IsLocalPathExistInDB(userSelectedPath, StringTable.ApplicationNameSyncDirectory);
                // A selection already stored as the sync path ends here with a trace only. No
                // dialog is shown.
                if (pathExist)
                {
                    message = string.Format(StringTable.ExistingAndSelectedPathSame, userSelectedPath);
                    Trace.TraceWarning(message);
                    // No need to Showing the Dialog here as the Control will never reach here
                    return false;
                }
            }
            // As per #3245260: Information about no of files/folders is not accurate on this menu. 
            string pathToCheck = Path.Combine(userSelectedPath, StringTable.ApplicationNameSyncDirectory);
            // The file count only selects the warning wording. With a count above zero, the
            // message includes the number of files that may be overwritten.
            long filecount = helper.GetFileCountWithinAFolder(pathToCheck);
            if (filecount > 0)
            {
                message = string.Format(StringTable.OverwriteWarningForSyncRootSetWithFileCount, pathToCheck, filecount);
            }
            else
            {
                message = string.Format(StringTable.OverwriteWarningForSyncRootSet, pathToCheck);
            }

            // Ask user a confirmation to overwrite if the folder exist 
            if ((!new UserSettingHelper().CheckPath(userSelectedPath, StringTable.ApplicationNameSyncDirectory) 
                && !localPathAlreadySet ) || WindowManager.QuestionDialog(message))
            {
                // Set Sync Root Path
                Trace.TraceInformation(@"Changing Sync. Root Folder to ""{0}""...", userSelectedPath);
                // Reached without confirmation only when no local path was set and CheckPath
                // returned false. Otherwise the user must accept the warning, and declining
                // returns false.
                settings.ReasonForBeingBusy = string.Format(StringTable.SettingRootFolder, userSelectedPath);
                string validPath = string.Empty;

                SyncRootSettingStatus status = helper.ChangeLocalFolder(userSelectedPath, StringTable.ApplicationNameSyncDirectory, out validPath);
                if (status == SyncRootSettingStatus.Success)
                {
                    // Success was reported but the folder is missing, so the stored root is reset
                    // rather than left pointing at nothing.
                    if (Directory.Exists(validPath))
                    {
                        updatedPath = validPath;
                        new CreateShortcut().SetShortcutPath(validPath);

                        message = string.Format(StringTable.SetAsRootFolder, validPath);
                        Trace.TraceWarning(message);
                        WindowManager.MessageDialog(message);

                        return true;
                    }
                    else
                    {
                        // Recovery Path - Ensure that the DB is not in an inconsistent state i.e. Not Assigned...
                        helper.ResetSyncRoot();

                        message = string.Format(StringTable.FailedToSetSyncRootFolder, userSelectedPath);
                        Trace.TraceError(@"FATAL ERROR: Sync Application has reached to an INCONSISTENT STATE! Application MUST be restarted to recover from this stage!");
                        Trace.TraceError(message);
                        WindowManager.ErrorDialog(message);

                        return false;
                    }
                }
                else
                {
                    // Every status other than Success ends here and returns false.
                    displayErrorMessage(status, userSelectedPath);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// displayErrorMessage : Utility function to display the status message if the local path is not set successfully
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="userSelectedPath">The user selected path.</param>
        private void displayErrorMessage(SyncRootSettingStatus status, string userSelectedPath)
        {
            string message;
            // AttemptedSettingRootAsApplicationRoot and unlisted statuses show nothing.
            switch (status)
            {
                // Show message of failure status here..
                case SyncRootSettingStatus.AttemptedSettingRootAsApplicationRoot:
                    break;
                case SyncRootSettingStatus.InvalidPath:
                case SyncRootSettingStatus.NullFolderName:
                case SyncRootSettingStatus.NullPath:
                case SyncRootSettingStatus.SameFolderNameAsOld:
                case SyncRootSettingStatus.SameFolderNameAsDefault:
                case SyncRootSettingStatus.SameParentFolderAsOld:

                    // The resource key is the enum member name, so renaming a listed status
                    // without renaming its string makes GetString return null. string.Format then
                    // throws ArgumentNullException.
                    message = string.Format(StringTable.ResourceManager.GetString(status.ToString()), userSelectedPath);
                    Trace.TraceError(message);
                    WindowManager.ErrorDialog(message);
                    break;
                default: break;
            }
        }


        /// <summary>
        /// The move sync path async.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="userSelectedPath">the user Selected Path.</param>
        private void moveSyncPathAsync(SettingsViewModel settings, string userSelectedPath)
        {
            // Requirement #135235: Reflect change in Sync. Folder path icon...
            using (var task = new AutoExecuteStartFinishTasks(() =>
                {
                    settings.ReasonForBeingBusy = StringTable.ProgressMsgSetSyncRoot;
                    settings.IsBusy = true;
                }, () =>
                {
                    settings.IsBusy = false;
                }))
            {
                string validPath;

                // Both outcomes run inside the using, so the finish delegate handed to
                // AutoExecuteStartFinishTasks is the one that clears IsBusy.
                bool result = moveSyncPath(settings, userSelectedPath, out validPath);
                if (result)
                {
                    settings.LocalPath = validPath;

                    settings.LocalPathAvailable = result;
                    // Tested against the folder the user chose, not the created sync folder in
                    // validPath.
                    settings.IsLocalPathNetworkDrive = UserSettingHelper.PathIsNetworkPath(userSelectedPath);
                }
                else
                {
                    // On failure, availability can only be lowered here. It is recomputed from
                    // whether the old folder still exists and is never set to true.
                    result = settings.LocalPath != null && settings.LocalPath.Length > 0 &&
                             Directory.Exists(settings.LocalPath);
                    if (!result)
                    {
                        settings.LocalPathAvailable = result;
                    }
                }
            }
        }
    }
}
