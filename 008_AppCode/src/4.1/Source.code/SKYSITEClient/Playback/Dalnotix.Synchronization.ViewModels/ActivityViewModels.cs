/*
 * Wraps one notification as a bindable activity row, or makes a placeholder row that carries a
 * page-request delegate. The notification constructor copies the id, name, folder, file, reason
 * and local creation time, and builds a breadcrumb path relative to the active user's local root.
 * The comparer treats two rows as equal when their ActivityId values match, so activity lists can
 * be de-duplicated by id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.ViewModels.Virtualization;
using Dalnotix.Synchronization.Common.Framework;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.ViewModels
{
    public class ActivityViewModel : BaseSupportPlaceholder
    {
        #region Fields

        private string projectName;
        private int activityId;
        private string reason;
        private string filename;
        private string directorypath;
        private string showpath;
        private DateTime createDateTime;
        private ICommand activitylocalpathcommand;
        
        #endregion

        #region Constructors

        /// <summary>
        /// With a null notification nothing is set: every property keeps its default and
        /// ActivityPathCommand stays null.
        /// </summary>
        public ActivityViewModel(NotificationProxy notification)
        {
            if (notification != null)
            {
                ActivityId = (int)notification.NotificationId;
                ProjectName = new NotificationHelper().GetNotificationContainerName(notification);
                DirectoryPath = new NotificationHelper().GetFolderDetails(notification);
                FileName = notification.FileName;
                Reason = notification.ReasonPhrase;
                // CreateDate is treated as UTC and shown in the machine's local time zone.
                CreateDateTime = TimeZoneInfo.ConvertTimeFromUtc(notification.CreateDate, TimeZoneInfo.Local);
                var userSetting = new UserSettingHelper().GetActiveUserSetting();
                // ShowPath is built only when a user setting exists with a local root and the
                // folder path is non-empty. Otherwise it stays null.
                if (userSetting != null && !string.IsNullOrEmpty(userSetting.LocalPath) && !string.IsNullOrEmpty(DirectoryPath))
                {
                    // Every occurrence of the local root is removed, case-sensitively, then outer
                    // backslashes are trimmed and the rest become " > ". For example,
                    // C:\Sync\ProjA\Docs with root C:\Sync becomes \ProjA\Docs, then ProjA\Docs,
                    // then ProjA > Docs.
                    ShowPath = Alphaleonis.Win32.Filesystem.Path.GetFullPath(DirectoryPath).
                                Replace(userSetting.LocalPath, string.Empty).Trim('\\').Replace("\\", " > ");
                }
                this.ActivityPathCommand = new ActivityLocalPathCommand();
            }
        }

        /// <summary>
        /// Builds a placeholder row. It holds no activity data, and the given delegate is added to
        /// the inherited PageRequest event.
        /// </summary>
        public ActivityViewModel(PlaceHolderRefresh pageDelegate)
        {
            IsPlaceholderItem = true;
            PageRequest += pageDelegate;
        }

        #endregion

        #region Properties

        public string ProjectName
        {
            get { return projectName; }
            set { projectName = value; OnPropertyChanged("ProjectName"); }
        }

        public int ActivityId
        {
            get { return activityId; }
            set { activityId = value; OnPropertyChanged("ActivityId"); }
        }

        public string Reason
        {
            get { return reason; }
            set { reason = value; OnPropertyChanged("Reason"); }
        }

        public string FileName
        {
            get { return filename; }
            set { filename = value; OnPropertyChanged("FileName"); }
        }

        public string DirectoryPath
        {
            get { return directorypath; }
            set { directorypath = value; OnPropertyChanged("DirectoryPath"); }
        }

        public string ShowPath
        {
            get { return showpath; }
            set { showpath = value; OnPropertyChanged("ShowPath"); }
        }

        public DateTime CreateDateTime
        {
            get { return createDateTime; }
            set { createDateTime = value; OnPropertyChanged("CreateDateTime"); }
        }

        public ICommand ActivityPathCommand
        {
            get { return activitylocalpathcommand; }
            set { activitylocalpathcommand = value; OnPropertyChanged("ActivityPathCommand"); }
        }

        #endregion
    }

    /// <summary>
    /// Equality and hash both use ActivityId only, so rows that differ in every other field still
    /// count as duplicates.
    /// </summary>
    public class ActivityViewModelComparer : IEqualityComparer<ActivityViewModel>
    {
        public bool Equals(ActivityViewModel x, ActivityViewModel y)
        {
            return x.ActivityId == y.ActivityId;
        }

        public int GetHashCode(ActivityViewModel a)
        {
            return a.ActivityId;
        }
    }
}
