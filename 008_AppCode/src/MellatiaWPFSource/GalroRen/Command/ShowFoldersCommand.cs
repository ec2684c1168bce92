/*
 * Toggles a container's folder view, gated by the work queue's pause state and by password access.
 * Execute checks that the container's project is not paused, then checks the password rules, then
 * calls expandFoldersView. That method flips IsContainerView and raises the static
 * ContainerExpanded event carrying the container id. Because the event is static, subscribers hear
 * from every instance of the command.
 */
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    public class ShowFoldersCommand : ICommand
    {
        /// <summary>
        /// This is a static field, so it is shared by all instances and must be unsubscribed
        /// explicitly.
        /// </summary>
        public static EventHandler ContainerExpanded;

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var container = parameter as ContainerViewModel;
            // Paused projects are ignored entirely, so clicking them neither expands nor collapses
            // anything.
            if (container != null && !WorkerQueueManager.Instance.QueueManager.IsProjectPaused(container.ContainerId) )
            {
                if (container.IsPasswordProtected == 1)
                {
                    // A protected container opens only for its owner, or once the password is
                    // valid (1) or verified. Any IsPasswordProtected value other than 0 or 1 falls
                    // through and does nothing.
                    if (container.IsOwner || container.IsPasswordValid == 1 || container.PasswordVerified)
                    {
                        expandFoldersView(container);
                    }
                }
                else if (container.IsPasswordProtected == 0)
                {
                    expandFoldersView(container);
                }
            }
        }

        private void expandFoldersView(ContainerViewModel container)
        {
            container.IsContainerView = !container.IsContainerView;
            // The event is raised only on expansion; collapsing (true to false) notifies nobody.
            if (container.IsContainerView && ContainerExpanded != null)
            {
                ContainerExpanded(this, new ContainerExpandedEventArgs(container.ContainerId));
            }
        }

        #endregion
    }

    public class ContainerExpandedEventArgs : EventArgs
    {
        public ContainerExpandedEventArgs(int containerid)
        {
            ContainerId = containerid;
        }
        public int ContainerId { get; private set; }
    }

}
