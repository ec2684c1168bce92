/*
 * Backs the main window state: hide and what's-new commands, pack URIs for the icons, a login flag
 * and a tooltip that sums up container sync counts. The tooltip is rebuilt at construction, on
 * every container status event and on login, and falls back to the base title on logout.
 */
namespace Dalnotix.Synchronization.ViewModels
{
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Command;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Framework.Helpers;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using EventManager = Dalnotix.Synchronization.Common.Eventing.EventManager;

    public class MainViewModel : BaseViewModel
    {
        public MainViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // Design mode.
            }
            else
            {
                HideCommand = new WindowShowCommand(false);
                WhatsNewCommand = new OpenWhatsNewCommand();

                // The pack URI prefix makes the resource paths from UserSettingHelper resolve
                // inside the application's own resources.
                this.IconPath = "pack://application:,,,/" + UserSettingHelper.IconResourcepath;
                this.NotificationIconPath = "pack://application:,,,/" + UserSettingHelper.NotificationIconResourcepath;
                setTooltip();

                EventManager.UserStatusChanged += onUserStatusChanged;
                // Any container status event rebuilds the tooltip, whatever status or container it
                // carries.
                EventManager.ContainerStatusChanged += (o, e) =>
                {
                    var containerstatus = e as ContainerStatusChangedEventArgs;
                    if (containerstatus != null)
                    {
                        setTooltip();
                    }
                };
            }
        }

        /// <summary>
        /// Appends one line per nonzero count for syncing, synced and paused, in the order the
        /// helper yields them. If the helper returns null, ToolTipMessage is not assigned and keeps
        /// its previous text. Example: Syncing 2 then Synced 5 gives the title, then "Syncing: 2",
        /// then "Synced: 5", each on a new line.
        /// </summary>
        private void setTooltip()
        {
            var message = "SKYSITE Sync";
            var syncingcontainer = new ContainerHelper().GetContainersCount();
            if (syncingcontainer == null)
            {
                return;
            }

            foreach (var statuscount in syncingcontainer)
            {
                if (statuscount.Key == ContainerSyncStatus.Syncing && statuscount.Value > 0)
                {
                    message += "\nSyncing: " + statuscount.Value;
                }
                else if (statuscount.Key == ContainerSyncStatus.Synced && statuscount.Value > 0)
                {
                    message += "\nSynced: " + statuscount.Value;
                }
                else if (statuscount.Key == ContainerSyncStatus.Paused && statuscount.Value > 0)
                {
                    message += "\nPaused: " + statuscount.Value;
                    // A nonzero paused count stops the loop, so any entries the helper yields
                    // after it are left out of the tooltip.
                    break;
                }
            }

            ToolTipMessage = message;
        }

        private ICommand hideCommand;
        /// <summary>
        /// Gets or sets the hide command.
        /// </summary>
        /// <value>
        /// The hide command.
        /// </value>
        public ICommand HideCommand
        {
            get { return hideCommand; }
            set
            {
                hideCommand = value;
                this.OnPropertyChanged("HideCommand");
            }
        }

        private ICommand whatsNewCommand;
        /// <summary>
        /// Gets or sets the what's new command.
        /// </summary>
        /// <value>
        /// The what's new command.
        /// </value>
        public ICommand WhatsNewCommand
        {
            get { return whatsNewCommand; }
            set
            {
                whatsNewCommand = value;
                this.OnPropertyChanged("WhatsNewCommand");
            }
        }

        private string containerName = new SyncContainerHelper().ContainerName;

        private bool isVisible;
        public bool Visible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                this.OnPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Set from user status events; true for full authentication or network-unavailable.
        /// </summary>
        private bool isloggedIn;
        public bool IsLoggedIn
        {
            get { return isloggedIn; }
            set
            {
                isloggedIn = value;
                this.OnPropertyChanged("IsLoggedIn");
            }
        }

        private string toolTipMessage;
        public string ToolTipMessage
        {
            get { return toolTipMessage; }
            set
            {
                toolTipMessage = value;
                this.OnPropertyChanged("ToolTipMessage");
            }
        }
        
        private string iconPath;
        public string IconPath
        {
            get { return iconPath; }
            set
            {
                iconPath = value;
                this.OnPropertyChanged("IconPath");
            }
        }

        private string notificationIconPath;
        public string NotificationIconPath
        {
            get { return notificationIconPath; }
            set
            {
                notificationIconPath = value;
                this.OnPropertyChanged("NotificationIconPath");
            }
        }
        
        private void onUserStatusChanged(object sender, EventArgs e)
        {
            var userstatus = e as UserStatusChangedEventArgs;
            if (userstatus == null)
            {
                return;
            }

            // Uses the same two login states that ContainersViewModel treats as authenticated.
            IsLoggedIn = userstatus.Status == LoginState.FullyAuthenticated || userstatus.Status == LoginState.NetworkUnAvailable;
            if (IsLoggedIn)
            {
                setTooltip();
            }
            else
            {
                // On logout the tooltip returns to the base title without reading container
                // counts.
                ToolTipMessage = "SKYSITE Sync";
            }
        }

    }
}
