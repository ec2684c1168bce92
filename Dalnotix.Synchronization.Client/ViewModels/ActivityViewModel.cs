/*
 * Builds a display model for one sync activity, either from a notification record or as an empty
 * placeholder that only carries a page-request callback. The data constructor copies identifiers
 * and text from the notification and converts its UTC creation time to local time. It also derives
 * a breadcrumb path relative to the active user's local sync root. ActivityViewModelComparer
 * treats two activities as equal when their ActivityId matches, so collections built with it drop
 * repeated notifications.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels.Virtualization;

namespace Dalnotix.Synchronization.ViewModels
{
    public class ActivityViewModel : BaseSupportPlaceholder
    {
         #region Member Varibales

        private string projectName;

        private int activityId;

        private string reason;

        private string filename;

        private string directorypath;

        private string showpath;

        private DateTime createDateTime;

        private ICommand activitylocalpathcommand;
        #endregion
        /// <summary>
        /// With a null notification nothing is set, so every property keeps its default and
        /// ActivityPathCommand stays null.
        /// </summary>
        public ActivityViewModel(NotificationProxy notification)
         {
            if (notification != null)
             {
                     this.ActivityId = (int)notification.NotificationId;
                     this.ProjectName = new NotificationHelper().GetNotificationContainerName(notification);
                     this.DirectoryPath = new NotificationHelper().GetFolderDetails(notification);
                     this.FileName = notification.FileName;
                     this.Reason = notification.ReasonPhrase;
                     // CreateDate is treated as UTC; the local value uses the machine's time zone
                     // at construction and is not recomputed later.
                     this.CreateDateTime = TimeZoneInfo.ConvertTimeFromUtc(notification.CreateDate, TimeZoneInfo.Local);                     

                     UserSettingsProxy currentUserSetting = new UserSettingHelper().GetActiveUserSetting();

                     // ShowPath is only computed when there is an active setting with a local root
                     // and the notification resolved to a directory; otherwise it stays null.
                     if(currentUserSetting != null && !string.IsNullOrEmpty(currentUserSetting.LocalPath) && !string.IsNullOrEmpty(this.DirectoryPath))
                     {
                         // The local root is removed from the full path with an ordinal,
                         // case-sensitive match, outer backslashes are trimmed, and the remaining
                         // separators become arrows; e.g. root C:\Sync and directory
                         // C:\Sync\Alpha\Specs give "\Alpha\Specs", then "Alpha\Specs", then
                         // "Alpha > Specs". If the root text does not match, the drive part stays
                         // in the result.
                         this.ShowPath = Alphaleonis.Win32.Filesystem.Path.GetFullPath(this.DirectoryPath).Replace(currentUserSetting.LocalPath, string.Empty).Trim('\\').Replace("\\", " > "); ;
                     }

                 this.ActivityPathCommand = new ActivityLocalPathCommand();
             }
        }

         /// <summary>
         /// constructor for place holder items
         /// </summary>
         /// <param name="pageDelegate"></param>
         public ActivityViewModel(PlaceHolderRefresh pageDelegate)
         {
             // Placeholder items carry no notification data; the delegate is added to the
             // inherited PageRequest event so the placeholder can later raise a page request
             // through it.
             this.IsPlaceholderItem = true;
             this.PageRequest += pageDelegate;
         }
        #region Properties
        /// <summary>
        /// Each property setter stores the value and raises a change notification under its own
        /// property name with no equality check, so assigning the same value still notifies.
        /// </summary>
        public string ProjectName
        {
            get
            {
                return this.projectName;
            }

            set
            {
                this.projectName = value;
                this.OnPropertyChanged("ProjectName");
            }
        }

        public int ActivityId
        {
            get
            {
                return this.activityId;
            }

            set
            {
                this.activityId = value;
                this.OnPropertyChanged("ActivityId");
            }
        }

        public string Reason
        {
            get
            {
                return this.reason;
            }

            set
            {
                this.reason = value;
                this.OnPropertyChanged("Reason");
            }
        }

        public string FileName
        {
            get
            {
                return this.filename;
            }

            set
            {
                this.filename = value;
                this.OnPropertyChanged("FileName");
            }
        }

        public string DirectoryPath
        {
            get
            {
                return this.directorypath;
            }

            set
            {
                this.directorypath = value;
                this.OnPropertyChanged("DirectoryPath");
            }
        }

        public string ShowPath
        {
            get
            {
                return this.showpath;
            }

            set
            {
                this.showpath = value;
                this.OnPropertyChanged("ShowPath");
            }
        }

        public DateTime CreateDateTime
        {
            get
            {
                return this.createDateTime;
            }

            set
            {
                this.createDateTime = value;
                this.OnPropertyChanged("CreateDateTime");
            }
        }

        public ICommand ActivityPathCommand
        {
            get
            {
                return this.activitylocalpathcommand;
            }

            set
            {
                this.activitylocalpathcommand = value;
                this.OnPropertyChanged("ActivityPathCommand");
            }
        }
        #endregion 

    }

    public class ActivityViewModelComparer : IEqualityComparer<ActivityViewModel>
    {
        /// <summary>
        /// Only ActivityId is compared; two models from different notifications with the same id
        /// count as duplicates regardless of text or paths.
        /// </summary>
        public bool Equals(ActivityViewModel x, ActivityViewModel y)
        {
            return x.ActivityId == y.ActivityId;
        }

        /// <summary>
        /// The hash is the id itself, which keeps it consistent with Equals.
        /// </summary>
        public int GetHashCode(ActivityViewModel a)
        {
            return a.ActivityId;
        }
    }

}
