/*
 * Toggles a container between its container view and folder view, unless its project is paused in
 * the worker queue. A syncing container is not toggled. Whenever the container ends up in
 * container view, the static ContainerExpanded handler is raised with its ContainerId.
 */
using System;
using System.Windows.Input;
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Framework;

namespace Dalnotix.Synchronization.Command
{
    public class ShowFoldersCommand : ICommand
    {
        /// <summary>
        /// A static field, so one subscriber list is shared across all instances and is notified by
        /// whichever instance executes.
        /// </summary>
        public static EventHandler ContainerExpanded;
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var containerVm = parameter as ContainerViewModel;
            if (null != containerVm)
            {
                if (WorkerQueueManager.Instance.QueueManager.IsProjectPaused(containerVm.ContainerId))
                    return;

                if (!containerVm.IsSyncing)
                    containerVm.IsContainerView = !containerVm.IsContainerView;

                // This is checked after the toggle, so the event also fires for a syncing
                // container that was already in container view and was not toggled.
                if (containerVm.IsContainerView)
                {
                    if (null != ContainerExpanded)
                        ContainerExpanded(this, new ContainerExpandedEventArgs(containerVm.ContainerId));
                }
            }
        }
    }

    /// <summary>
    /// Carries the id of the container that was expanded to ContainerExpanded subscribers.
    /// </summary>
    public class ContainerExpandedEventArgs : EventArgs
    {
        public int ContainerId { get; private set; }

        public ContainerExpandedEventArgs(int containerid)
        {
            this.ContainerId = containerid;
        }
    }
}
