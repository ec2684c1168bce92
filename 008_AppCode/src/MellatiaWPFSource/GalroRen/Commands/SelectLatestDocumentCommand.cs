/*
 * Switches a container to syncing only its latest-document folder. It uses the same password gate
 * as SelectAllFoldersCommand. When allowed, it registers the container as partial, puts its id on
 * the user-specified remove list, and adds LatestdocumentFolder to the selected folders. IsLocal
 * becomes null instead of true, ContainerSelected fires with null args, and the latest-folder flag
 * is set while the all-folders flag is cleared.
 */
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class SelectLatestDocumentCommand : ICommand
    {
        public static EventHandler ContainerSelected;
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;
     
        public void Execute(object parameter)
        {
            var container = parameter as ContainerViewModel;
            
            if (container != null)
            {

                if (container.IsPasswordProtected == 1 && !container.IsOwner && !container.PasswordVerified)
                {
                    container.EnablePassword = true;
                }
                else
                {
                    // These three registrations are skipped when the password prompt is shown
                    // instead.
                    SelectiveChangeManager.AddPartialContainerList(container);

                    SelectiveChangeManager.AddUserSpecifiedRemoveList(container.ContainerId);
                    
                    SelectiveChangeManager.AddToSelectedFoldersList(container.LatestdocumentFolder);
                }

                // The null here distinguishes the latest-folder choice from the full selection,
                // which sets true.
                container.IsLocal = null;
                if (ContainerSelected != null)
                {
                    ContainerSelected(this, null);
                }

                container.IsSyncingLatestFolder = true;
                container.IsSyncingAllFolders = false;
            }
        }

        #endregion
    }
}
