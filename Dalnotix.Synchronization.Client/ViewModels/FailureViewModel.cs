/*
 * Wraps one failed-sync notification as a bindable list row, or as an empty placeholder that only
 * forwards page requests. The main constructor copies reason, resolution, file, project, path and
 * creation time out of a NotificationProxy and fills gaps with fallbacks. It hands the owner's
 * FailureProcessed callback to both the ignore and the retry command. Selection changes reach the
 * owner through SelectionChanged unless GroupSelection is set. FailureModelComparer matches rows
 * by Failureid alone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels.Virtualization;

namespace Dalnotix.Synchronization.ViewModels
{

   
   
    /// <summary>
    /// Equality and hashing both use Failureid, with the id returned as the hash so equal rows
    /// always hash alike; both methods read the property directly, so arguments must not be null.
    /// </summary>
    public class FailureModelComparer : IEqualityComparer<FailureViewModel>
    {
        public bool Equals(FailureViewModel x, FailureViewModel y)
        {
            return x.Failureid == y.Failureid;  
        }

        public int GetHashCode(FailureViewModel obj)
        {
            return obj.Failureid;
        }
    }
    public class FailureViewModel : BaseSupportPlaceholder
    {
        /// <summary>
        /// Owner callback run when Selected changes; it stays null for placeholders and for rows
        /// built from a null notification.
        /// </summary>
        SelectionChanged selectionChanged;
        private readonly NotificationProxy _notificationProxy;
        private string reason;
        private int failureid;
        private int syncstatus;
         private string reasontooltip;
        private string syncstatusdesc;
        private string filename;
     
        private bool selected;
        private bool groupSelection;    
        private ICommand ignoreCommand;
        private ICommand retryCommand;
        
        private bool isButtonVisible;
        private bool isHelpVisible;
        private DateTime createDateTime;

        string resolution;
        private string directorypath;
        private string foldername;
        private string projectname;
        private string showpath;
        public NotificationProxy Notification
        {
            get { return _notificationProxy; }
        }

        /// <summary>
        /// The proxy is stored before the null check, so Notification returns whatever was passed
        /// even when nothing else is filled; both visibility flags start false in either case.
        /// </summary>
        public FailureViewModel(NotificationProxy notification, FailureProcessed failureprocessed, SelectionChanged selection)
        {
            this._notificationProxy = notification;
            IsHelpVisible = false;
            IsButtonVisible = false;
            
            if (notification != null)
            {
                // NotificationId and Status are narrowed to int by explicit casts, and Failureid
                // is what the comparer and the owner's removal match on.
                Failureid = (int)notification.NotificationId;
                Reason = notification.ReasonPhrase;
                SyncStatus = (int) notification.Status;
                // Resolution falls back to the reason phrase when the notification carries none,
                // so the resolution text is blank only when the reason is too.
                Resolution = string.IsNullOrEmpty(notification.Resolution) ? notification.ReasonPhrase : notification.Resolution;
                ReasonToolTip = notification.ReasonPhrase;
                SyncStatusDescription = notification.Status.ToString();
               
                ProjectName = new NotificationHelper().GetNotificationContainerName(notification);
                // Unlike ConflictViewModel, DirectoryPath here holds the item's full path from
                // NotificationHelper rather than its parent directory.
                DirectoryPath = new NotificationHelper().GetItemFullPath(notification);
                // A missing FileName is taken from the last segment of that full path; for example
                // "C:\Sync\Proj\a.txt" gives "a.txt".
                FileName = string.IsNullOrEmpty(notification.FileName) ? Alphaleonis.Win32.Filesystem.Path.GetFileName(DirectoryPath) : notification.FileName;
                Reason = notification.ReasonPhrase;
                // CreateDate is treated as UTC and converted to the machine's local time zone for
                // display.
                CreateDateTime = TimeZoneInfo.ConvertTimeFromUtc(notification.CreateDate, TimeZoneInfo.Local);

              // ShowPath is set to the file name only when an active user setting has a local root
              // and the full path is known; otherwise it stays null.
              var  us = new UserSettingHelper().GetActiveUserSetting();
                if (us != null && !string.IsNullOrEmpty(us.LocalPath) && !string.IsNullOrEmpty(DirectoryPath))
                {
                    ShowPath = FileName;
                }
              
                // Both commands share the owner's FailureProcessed callback.
                IgnoreCommand = new IgnoreFailureCommand(failureprocessed);
                RetryCommand = new RetryFailureCommand(failureprocessed);
                this.selectionChanged = selection;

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
                    // With GroupSelection true the owner is not called back, so a bulk change can
                    // update many rows without one callback per row.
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
                // Raises PropertyChanged on every assignment, even when the value is unchanged.
                groupSelection = value;
                OnPropertyChanged("GroupSelection");
            }
        }

        

        public ICommand IgnoreCommand
        {
            get
            {
                return ignoreCommand;
            }
            set
            {
                ignoreCommand = value;
                OnPropertyChanged("IgnoreCommand");
            }
        }

        public ICommand RetryCommand
        {
            get
            {
               return retryCommand;
            }
            set
            {
                retryCommand = value;
                OnPropertyChanged("RetryCommand");
            }
        }

        /// <summary>
        /// Holds the creation time already converted to local time by the constructor.
        /// </summary>
        public DateTime CreateDateTime
        {
            get { return createDateTime; }
            set { createDateTime = value; OnPropertyChanged("CreateDateTime"); }
        }
        /// <summary>
        /// Placeholder row: only IsPlaceholderItem and the inherited PageRequest subscription are
        /// set; Notification, commands and every data property stay default.
        /// </summary>
        public FailureViewModel(PlaceHolderRefresh pageDelegate)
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

        public string Resolution
        {
            get { return resolution; }
            set
            {
                resolution = value;
                OnPropertyChanged("Resolution");
            }
        }

        public int Failureid
        {
            get
            {
                return failureid;
            }
            set
            {
                failureid = value;
                OnPropertyChanged("Failureid");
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
        public bool IsButtonVisible
        {
            get
            {
                return isButtonVisible;
            }
            set
            {
                isButtonVisible = value;
                OnPropertyChanged("IsButtonVisible");
            }
        }
        public bool IsHelpVisible
        {
            get
            {
                return isHelpVisible;
            }
            set
            {
                isHelpVisible = value;
                OnPropertyChanged("IsHelpVisible");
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

      
    }
    
    
}
