/*
 * Backs the main window and tray state: hide and what's-new commands, icon resource URIs, a
 * logged-in flag, and a tooltip that summarises container sync counts. The tooltip is rebuilt when
 * the view model is created, on every container status event, and on login. On logout it goes back
 * to the base text.
 */
using System;

using System.ComponentModel;
using System.Windows.Input;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Common.Eventing;

namespace Dalnotix.Synchronization.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private bool isVisible;

        private ICommand hideCommand;
        private ICommand whatsNewCommand;
        private bool isloggedIn;
        private string toolTipMessage;
        private string iconPath;
        private string notificationIconPath;

        #region Constructor

        public MainViewModel()
        {
            // In the designer nothing is built and no event is subscribed.
            if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
                return;
            HideCommand = new WindowShowCommand(false);
            WhatsNewCommand = new OpenWhatsNewCommand();
            // The pack URI prefix points to a resource in the application assembly, using the
            // relative path from user settings.
            this.IconPath = "pack://application:,,,/" + UserSettingHelper.IconResourcepath;
            this.NotificationIconPath = "pack://application:,,,/" + UserSettingHelper.NotificationIconResourcepath;
            setTooltip();
            EventManager.UserStatusChanged += new EventHandler<UserStatusChangedEventArgs>(onUserStatusChanged);
            // Any non-null status event triggers a full tooltip rebuild from ContainerHelper,
            // whichever container changed.
            EventManager.ContainerStatusChanged +=(o,e)=>{ var args=e;if(args!=null){setTooltip();} };
        }



        /// <summary>
        /// Starts from the base text and adds one line for each of Syncing, Synced and Paused whose
        /// count is above zero, in the order the helper returns them. For example, Syncing 2 and
        /// Synced 5 give "SS Sync\nSyncing: 2\nSynced: 5".
        /// </summary>
        private void setTooltip()
        {
            string containerCountText = "SS Sync"; 

            var containerCountList = new ContainerHelper().GetContainersCount();

            // A null result leaves the previous tooltip in place.
            if (containerCountList == null)
                return;

            foreach (var item in containerCountList)
            {
                if (item.Key == Common.Models.ContainerSyncStatus.Syncing && item.Value > 0)
                {
                    containerCountText = containerCountText + "\nSyncing: " + item.Value;
                }
                else if (item.Key == Common.Models.ContainerSyncStatus.Synced && item.Value > 0)
                {
                    containerCountText = containerCountText + "\nSynced: " + item.Value;
                }
                else if (item.Key == Common.Models.ContainerSyncStatus.Paused && item.Value > 0)
                {
                    containerCountText = containerCountText + "\nPaused: " + item.Value;
                    // Once Paused is added, the loop stops, so any entries after it in the list
                    // are never added.
                    break;
                }
            }
            ToolTipMessage = containerCountText;
        }

        #endregion



        #region Public Properties

        public ICommand HideCommand
        {
            get { return hideCommand; }
            set
            {
                hideCommand = value;
                OnPropertyChanged("HideCommand");
            }
        }

        public ICommand WhatsNewCommand
        {
            get { return whatsNewCommand; }
            set
            {
                whatsNewCommand = value;
                OnPropertyChanged("WhatsNewCommand");
            }
        }

        public bool Visible
        {
            get { return this.isVisible; }
            set
            {
                this.isVisible = value;
                this.OnPropertyChanged("Visible");
            }
        }

        public bool IsLoggedIn
        {
            get { return isloggedIn; }
            set
            {
                isloggedIn = value;
                OnPropertyChanged("IsLoggedIn");
            }
        }


        public string ToolTipMessage
        {
            get { return toolTipMessage; }
            set
            {
                toolTipMessage = value;
                OnPropertyChanged("ToolTipMessage");
            }
        }

        public string IconPath
        {
            get { return iconPath; }
            set
            {
                iconPath = value;
                OnPropertyChanged("IconPath");
            }
        }
        public string NotificationIconPath
        {
            get { return notificationIconPath; }
            set
            {
                notificationIconPath = value;
                OnPropertyChanged("NotificationIconPath");
            }
        }

        #endregion

        #region Events

        private void onUserStatusChanged(Object sender, EventArgs e)
        {
            var args = e as UserStatusChangedEventArgs;
            if (args == null) return;
            // Only LoginSuccessful and LoggedIn set the flag. Any other state clears it and resets
            // the tooltip to the base text.
            IsLoggedIn = (args.Status == Common.Models.LoginState.LoginSuccessful || args.Status == Common.Models.LoginState.LoggedIn);
            if (IsLoggedIn)
            {
                setTooltip();
            }
            else
            {
                ToolTipMessage = "SS Sync";
            }
        }

        #endregion

    }
}
