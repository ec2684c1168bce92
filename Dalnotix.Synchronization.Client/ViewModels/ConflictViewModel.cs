/*
 * Wraps one sync conflict notification as a bindable list row, or as an empty placeholder that
 * only forwards page requests. The main constructor copies id, status and reason text out of a
 * NotificationProxy and derives file, folder and display path from the local path that
 * NotificationHelper resolves. It then creates the path, download and upload commands. Download
 * and upload share the owner's ConflictProcessed callback, and selection changes go back to the
 * owner through SelectionChanged unless GroupSelection is set. ConflictModelComparer lets
 * collections match rows by ConflictId alone.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common.Extensions;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels.Virtualization;

namespace Dalnotix.Synchronization.ViewModels
{
    public class ConflictViewModel : BaseSupportPlaceholder
    {
        /// <summary>
        /// Owner callback run when Selected changes on a single row; it stays null for placeholder
        /// rows and for rows built from a null notification.
        /// </summary>
        SelectionChanged selectionChanged;
        /// <summary>
        /// Assigned only inside the non-null branch of the main constructor, so Notification
        /// returns null for placeholders and for a null notification.
        /// </summary>
        private readonly NotificationProxy _notificationProxy;
        private string reason;
        private int conflictid;
        private bool selected;
        private bool groupSelection;
        private int syncstatus;
        private string reasontooltip;
        private string syncstatusdesc;
        private string filename;
        private string directorypath;
        private string foldername;
        private string projectname;
        private string showpath;
        private ICommand conflictlocalpathcommand;
        private ICommand downloadcommand;
        private ICommand uploadcommand;

        public NotificationProxy Notification
        {
            get { return _notificationProxy; }
        }

        /// <summary>
        /// When notification is null nothing is assigned: ConflictId and SyncStatus stay zero,
        /// strings and commands stay null, and the row never calls back on selection.
        /// </summary>
        public ConflictViewModel(NotificationProxy notification, ConflictProcessed conflictProcessed,
                                 SelectionChanged selection)
        {
            if (notification != null)
            {
                // NotificationId and Status are narrowed to int by explicit casts so the row
                // exposes plain ints for binding and comparison.
                ConflictId = (int) notification.NotificationId;
                // The visible reason is the phrase passed through ShrinkString with 25, while
                // ReasonToolTip keeps the full phrase for hover text.
                Reason = notification.ReasonPhrase.ShrinkString(25);
                SyncStatus = (int) notification.Status;
                ReasonToolTip = notification.ReasonPhrase;
                SyncStatusDescription = notification.Status.ToString();

                // Resolves the item's local path; if it comes back null or empty, FolderName,
                // ProjectName, DirectoryPath, FileName and ShowPath all stay null.
                var localDirectoryInfo = new NotificationHelper().GetLocalDirectoryInfo(notification);
                _notificationProxy = notification;
               
                if(!string.IsNullOrEmpty(localDirectoryInfo))
                {
                    #region Getting FolderName, PresentDirectory and FileName
                    // FolderName and DirectoryPath both receive the parent directory of the local
                    // path, and FileName takes its last segment.
                    FolderName = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(localDirectoryInfo);
                    ProjectName = new NotificationHelper().GetNotificationContainerName(notification);
                    DirectoryPath = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(localDirectoryInfo);
                    FileName = Alphaleonis.Win32.Filesystem.Path.GetFileName(localDirectoryInfo);
                    // ShowPath is built only when there is an active user setting with a local
                    // root and DirectoryPath is not empty; otherwise it stays null.
                    var us = new UserSettingHelper().GetActiveUserSetting();
                    if (us != null && !string.IsNullOrEmpty(us.LocalPath) && !string.IsNullOrEmpty(DirectoryPath))
                    {
                        // Removes the user's local root from the full directory path, trims the
                        // given separator character from both ends, then turns each remaining
                        // backslash into " > ", so a remainder of "Proj\Docs" is shown as "Proj >
                        // Docs".
                        ShowPath = Alphaleonis.Win32.Filesystem.Path.GetFullPath(DirectoryPath).Replace(us.LocalPath, string.Empty).Trim(new char[]{(char)92}).Replace(@"\", " > ");
                    }
                    #endregion
                }
                // The commands are created even when no local path was resolved, so every row
                // built from a notification has all three.
                ConflictPathCommand = new ConflictLocalPathCommand();
                // The two conflict commands differ only in the boolean flag; both report through
                // the same ConflictProcessed callback.
                DownloadCommand = new ConflictHandlingCommand(true, conflictProcessed);
                UploadCommand = new ConflictHandlingCommand(false, conflictProcessed);
                this.selectionChanged = selection;
            }
        }
        /// <summary>
        /// Placeholder row: only IsPlaceholderItem and the inherited PageRequest subscription are
        /// set, and Notification and all conflict data stay default.
        /// </summary>
        public ConflictViewModel(PlaceHolderRefresh pageDelegate)
        {
            IsPlaceholderItem = true;
            PageRequest += pageDelegate;
        }

        public string Reason
        {
            get
            {
                return reason;
            }
            set
            {
                reason = value;
                OnPropertyChanged("Reason");

            }
        }

        public int ConflictId
        {
            get
            {
                return conflictid;
            }
            set
            {
                conflictid = value;
                OnPropertyChanged("ConflictId");
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                // Only a real change raises PropertyChanged and may call the owner back, so
                // assigning the current value again has no effect.
                if (selected != value)
                {
                    selected = value;
                    OnPropertyChanged("Selected");
                    // While GroupSelection is true the owner is not called back, which lets a
                    // caller change many rows without one callback per row.
                    if (selectionChanged != null && !GroupSelection)
                    {
                        selectionChanged.Invoke();
                    }
                }
                
            }
        }

        public bool GroupSelection
        {
            get
            {
                return groupSelection;
            }
            set
            {
                // Unlike Selected, this setter raises PropertyChanged even when the value is
                // unchanged.
                groupSelection = value;
                OnPropertyChanged("GroupSelection");
            }
        }

        public int SyncStatus
        {
            get
            {
                return syncstatus;
            }
            set
            {
                syncstatus = value;
                OnPropertyChanged("SyncStatus");
            }
        }

        public string ReasonToolTip
        {
            get
            {
                return reasontooltip;
            }
            set
            {
                reasontooltip = value;
                OnPropertyChanged("ReasonToolTip");
            }
        }
        public string SyncStatusDescription
        {
            get
            {
                return syncstatusdesc;
            }
            set
            {
                syncstatusdesc = value;
                OnPropertyChanged("SyncStatusDescription");
            }
        }

        public string FileName
        {
            get
            {
                return filename;
            }

            set
            {
                filename = value;
                OnPropertyChanged("FileName");
            }
        }

        public string DirectoryPath
        {
            get
            {
                return directorypath;
            }

            set
            {
                directorypath = value;
                OnPropertyChanged("DirectoryPath");
            }
        }

        public string FolderName
        {
            get
            {
                return foldername;
            }

            set
            {
                foldername = value;
                OnPropertyChanged("FolderName");
            }
        }

        public string ProjectName
        {
            get
            {
                return projectname;
            }

            set
            {
                projectname = value;
                OnPropertyChanged("ProjectName");
            }
        }

        public string ShowPath
        {
            get
            {
                return showpath;
            }

            set
            {
                showpath = value;
                OnPropertyChanged("ShowPath");
            }
        }

        public ICommand ConflictPathCommand
        {
            get
            {
                return conflictlocalpathcommand;
            }
            set
            {
                conflictlocalpathcommand = value;
                OnPropertyChanged("ConflictPathCommand");
            }
        }

        public ICommand DownloadCommand
        {
            get
            {
                return downloadcommand;
            }
            set
            {
                downloadcommand = value;
                OnPropertyChanged("DownloadCommand");
            }
        }

        public ICommand UploadCommand
        {
            get
            {
                return uploadcommand;
            }
            set
            {
                uploadcommand = value;
                OnPropertyChanged("UploadCommand");
            }
        }
    }

    /// <summary>
    /// Rows are equal when ConflictId matches, and the id itself is the hash, so equal rows always
    /// hash alike; both methods read ConflictId directly, so arguments must not be null.
    /// </summary>
    public class ConflictModelComparer : IEqualityComparer<ConflictViewModel>
    {
        public bool Equals(ConflictViewModel x, ConflictViewModel y)
        {
            return x.ConflictId == y.ConflictId;
        }

        public int GetHashCode(ConflictViewModel obj)
        {
            return obj.ConflictId;
        }
    }
}
