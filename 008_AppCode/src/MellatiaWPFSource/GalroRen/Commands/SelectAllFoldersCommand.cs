/*
 * Marks a container for full sync. If a container is password protected and the user is neither
 * its owner nor verified, the password entry is enabled instead of adding the container to
 * SelectiveChangeManager's selected list. Either way the container is marked local, the static
 * ContainerSelected event fires, and the all-folders/latest-folder flags are set.
 */
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class SelectAllFoldersCommand : ICommand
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

                // All three conditions must hold to block the selection; being the owner or
                // verified skips the password prompt.
                if (container.IsPasswordProtected == 1 && !container.IsOwner && !container.PasswordVerified)
                {
                    container.EnablePassword = true;
                    
                }
                else
                
                {
                    SelectiveChangeManager.AddSelectedContainerList(container);                  
                }

                // This and the lines below run even when the password prompt was shown.
                container.IsLocal = true;
                
                if (ContainerSelected != null)
                {
                    // The event is raised with null event args, so handlers get no container
                    // information from it.
                    ContainerSelected(this, null);
                }

                // These two flags are set as a pair, the opposite of SelectLatestDocumentCommand.
                container.IsSyncingAllFolders = true;
                container.IsSyncingLatestFolder = false;
            }
        }

        #endregion
    }
}
