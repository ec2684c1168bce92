/*
 * Handles a user ticking or unticking a container for synchronization. Execute first raises the
 * static ContainerSelected event and then reads IsLocal on the ContainerViewModel. When IsLocal is
 * true, the container joins SelectiveChangeManager's selected list, or the user is asked for a
 * password first when one is required. When IsLocal is false or null, the container joins the
 * remove list. Finally the IsLocal value is pushed down through the whole folder tree, so that
 * each folder's IsSyncing and SelectionState match the container.
 */
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class ContainerSelectedCommand : ICommand
    {
        /// <summary>
        /// This is static, so a subscriber hears selections from every instance. It fires with null
        /// event args even when the parameter is not a ContainerViewModel.
        /// </summary>
        public static EventHandler ContainerSelected;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            if (ContainerSelected != null)
            {
                ContainerSelected(this, null);
            }

            ContainerViewModel ctvm = parameter as ContainerViewModel;

            if (ctvm != null)
            {
                if (ctvm.IsLocal.HasValue && ctvm.IsLocal == true)
                {
                    // A protected container (flag value 1) that the user neither owns nor has
                    // unlocked shows the password input instead of joining the selected list.
                    // ExecutePasswordCommand later reads IsSyncingAllFolders, which is set just
                    // below, to decide how to add the container.
                    if (ctvm.IsPasswordProtected == 1 && !ctvm.IsOwner && !ctvm.PasswordVerified)
                    {
                        ctvm.EnablePassword = true;
                    }
                    else
                    {
                        SelectiveChangeManager.AddSelectedContainerList(ctvm);
                        ctvm.IsFolderTreeEnabled = true;
                    }
                    ctvm.IsSyncingAllFolders = true;
                    ctvm.IsSyncingLatestFolder = false;
                }
                else
                {
                    SelectiveChangeManager.AddRemoveContainerList(ctvm);
                    ctvm.IsFolderTreeEnabled = true;
                    ctvm.IsSyncingAllFolders = false;
                    ctvm.IsSyncingLatestFolder = false;
                }

                ChangeProjectSelection(ctvm, ctvm.IsLocal);
            }
        }

        void ChangeProjectSelection(ContainerViewModel containervm, bool? ischecked)
        {
            if (containervm.Folders != null)
            {
                IList<FolderViewModel> folders = containervm.Folders.ToList();
                foreach (FolderViewModel fldr in folders)
                {
                    SelectDeSelectAllChild(fldr, ischecked);
                }
            }
        }

        void SelectDeSelectAllChild(FolderViewModel folder, bool? ischecked)
        {
            if (folder != null)
            {
                folder.IsSyncing = ischecked;
                // This maps the tri-state value: true gives AllChecked, false gives NoneChecked
                // and null gives PartialChecked. The same value is then applied to every
                // descendant folder.
                if (folder.IsSyncing != null && folder.IsSyncing == true)
                {
                    folder.SelectionState = TriState.AllChecked;
                }
                else if (folder.IsSyncing != null && folder.IsSyncing == false)
                {
                    folder.SelectionState = TriState.NoneChecked;
                }
                else if (folder.IsSyncing == null)
                {
                    folder.SelectionState = TriState.PartialChecked;
                }

                if (folder.Folders != null)
                {
                    foreach (FolderViewModel cldrn in folder.Folders)
                    {
                        cldrn.IsSyncing = ischecked;
                        SelectDeSelectAllChild(cldrn, ischecked);
                    }
                }
            }
        }
    }
}
