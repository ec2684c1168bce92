/*
 * Handles a click on a container. It first raises the static ContainerSelected handler. When
 * IsLocal is true, it adds the container to SelectiveChangeManager's selected list; when IsLocal
 * is false or null, it adds it to the remove list instead. It then enables the container's folder
 * tree and pushes the container's IsLocal value down through every folder and subfolder. For each
 * folder, SelectionState becomes 1 for true, 2 for false and 0 for null.
 */
using System;
using System.Windows.Input;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System.Linq;

namespace Dalnotix.Synchronization.Commands
{
    public class ContainerSelectedCommand : ICommand
    {
        #region Public attributes

        /// <summary>
        /// Static, so every instance raises the same handler; Execute invokes it with this and null
        /// before it looks at the parameter.
        /// </summary>
        public static EventHandler ContainerSelected;

        #endregion

        
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>        
        public event EventHandler CanExecuteChanged;


        /// <summary>
        /// Invokes the command.
        /// </summary>
        public void Execute(object parameter)
        {
            //To check exist another container selcetion without saving
            if (ContainerSelected != null)
                ContainerSelected(this, null);

            var containerViewModel = parameter as ContainerViewModel;
           
            if (containerViewModel != null)
            {
                // A null IsLocal fails this test just like false does, so an indeterminate
                // container goes to the remove list.
                if(containerViewModel.IsLocal!= null && (bool)containerViewModel.IsLocal)
                    SelectiveChangeManager.AddSelectedContainerList(containerViewModel);
                else
                    SelectiveChangeManager.AddRemoveContainerList(containerViewModel);

                containerViewModel.IsFolderTreeEnabled = true;
                ChangeProjectSelection(containerViewModel, containerViewModel.IsLocal);
            }
        }
        void ChangeProjectSelection(ContainerViewModel containervm, bool? ischecked)
        {
            if (containervm.Folders != null)
            {
                var folders = containervm.Folders.ToList();
                foreach (var folder in folders)
                {
                    SelectDeSelectAllChild(folder, ischecked);
                }
            }
        }

        /// <summary>
        /// Recursive. For example, with ischecked false, this folder and all its descendants get
        /// IsSyncing false and SelectionState 2.
        /// </summary>
        void SelectDeSelectAllChild(FolderViewModel folder, bool? ischecked)
        {
            if (folder != null)
            {
                folder.IsSyncing = ischecked;
                if (folder.IsSyncing == true)
                    folder.SelectionState = 1;
                else if (folder.IsSyncing == false)
                    folder.SelectionState = 2;
                else
                    folder.SelectionState = 0;
                if (folder.Folders != null)
                {
                    foreach (var subFolder in folder.Folders)
                    {
                        subFolder.IsSyncing = ischecked;
                        SelectDeSelectAllChild(subFolder, ischecked);
                    }
                }
            }
        }
        #endregion
    }
}
