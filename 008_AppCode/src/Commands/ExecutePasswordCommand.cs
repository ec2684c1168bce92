/*
 * Checks a project password through ContainerHelper.ValidateProjectPassword and applies the result
 * to one of two view models. For a ContainerViewModel that is being selected, a correct password
 * adds the container to SelectiveChangeManager, either in full or as its latest-document folder
 * only, following its IsSyncingAllFolders and IsSyncingLatestFolder flags. For a PasswordViewModel
 * from the password window, a correct password closes the window, stores the validity and restarts
 * syncing by running ChangeSyncStatusCommand on the parent view model.
 */
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class ExecutePasswordCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            ContainerViewModel ctvm = parameter as ContainerViewModel;

            // A null or empty password on a ContainerViewModel falls through to the
            // PasswordViewModel test below.
            if (ctvm != null && !string.IsNullOrEmpty(ctvm.ProjectPassword))
            {
                if (!string.IsNullOrWhiteSpace(ctvm.ProjectPassword))
                {
                    ContainerHelper containerHelper = new ContainerHelper();
                    bool isValidPassword = containerHelper.ValidateProjectPassword(ctvm.ContainerId, ctvm.ProjectPassword);
                    if (isValidPassword)
                    {
                        // If neither flag is set, a correct password changes nothing, not even
                        // PasswordVerified.
                        if (ctvm.IsSyncingAllFolders)
                        {
                            ctvm.IsLocal = true;
                            SelectiveChangeManager.AddSelectedContainerList(ctvm);
                            ctvm.PasswordVerified = true;
                            ctvm.EnablePassword = false;
                        }
                        else if (ctvm.IsSyncingLatestFolder)
                        {
                            // A null IsLocal marks the container as partially synced. Its id goes
                            // on the user-specified remove list, while its latest-document folder
                            // goes on the selected-folders list.
                            ctvm.IsLocal = null;
                            SelectiveChangeManager.AddPartialContainerList(ctvm);
                            SelectiveChangeManager.AddUserSpecifiedRemoveList(ctvm.ContainerId);

                            SelectiveChangeManager.AddToSelectedFoldersList(ctvm.LatestdocumentFolder);
                            ctvm.PasswordVerified = true;
                            ctvm.EnablePassword = false;
                        }
                    }
                    else
                    {
                        ctvm.ShowIncorrectPasswordMsg = true;

                        if (ctvm.IsSyncingAllFolders)
                        {
                            // This resets IsLocal, which was true when the container was ticked
                            // for a full sync.
                            ctvm.IsLocal = false;
                        }
                    }

                }
                else
                {
                    ctvm.ShowIncorrectPasswordMsg = true;
                }
            }
            else if (parameter is PasswordViewModel)
            {
                PasswordViewModel vm = parameter as PasswordViewModel;
                vm.ShowIncorrectPasswordMsg = false;
                // An empty or null password is still sent for validation, as an empty string.
                string password = string.Empty;
                if (!string.IsNullOrEmpty(vm.ProjectPassword))
                {
                    password = vm.ProjectPassword;
                }
                ContainerHelper containerHelper = new ContainerHelper();
                bool isValidPassword = containerHelper.ValidateProjectPassword((int)vm.ContainerId, password);
                if (isValidPassword)
                {
                    WindowManager.ClosePasswordWindow();
                    containerHelper.ChangeProjectPasswordValidity((int)vm.ContainerId, 1);
                    vm.parentViewModel.IsPasswordValid = 1;
                    vm.parentViewModel.SyncStatus = 0;
                    ChangeSyncStatusCommand cmd = new ChangeSyncStatusCommand();
                    cmd.Execute(vm.parentViewModel);
                }
                vm.ShowIncorrectPasswordMsg = true;
            }
        }
    }
}
