/*
 * Builds the user-facing record of a job's outcome: a short Message title, a MessageSuffix phrase,
 * a FileName and a ReasonPhrase, along with ids copied from the job. When built from a Job, the
 * constructor first copies the job's fields and the given status. ParseReason then takes the
 * paths, asks GetMessage for the suffix based on Status and ChangeType, and composes the title,
 * file name and reason text. Most properties have private setters, so after construction only
 * ContainerType, NotificationId and RetryCount can be changed.
 */
using System;
using System.Linq;
using Alphaleonis.Win32.Filesystem;

namespace Dalnotix.Synchronization.Common.Models
{
   public class Notification
    {
        public Notification()
	    {
            this.CreateDate = DateTime.UtcNow;
	    }

        /// <summary>
        /// Plain message notification with no job behind it. Ids stay 0, and FileName,
        /// MessageSuffix and the paths stay null.
        /// </summary>
        public Notification(string message, int status, string reason = null)
	    {
            this.Message = message;
            this.ReasonPhrase = reason;
            this.Status = status;
            this.CreateDate = DateTime.UtcNow;
	    }

        /// <summary>
        /// Status and ChangeType must be assigned before ParseReason runs, because ParseReason and
        /// GetMessage read this.Status and this.ChangeType. The job's Resolution is kept in
        /// Ext_Text_1.
        /// </summary>
        public Notification(Job job, int status, string reason = null)
        {
            this.ChangeDirection = job.ChangeDirection;
            this.ChangeType = job.ChangeType;
            this.ItemId = job.ItemId;
            this.ItemType = job.ItemType;
            this.JobId = job.JobId;
            this.ParentId = job.ParentId;
            this.ContainerId = job.ContainerId;
            this.RootFolderId = job.RootFolderId;
            this.Status = status;
            this.UserId = job.UserId;
            this.ActionDetails = job.ActionDetails;
            this.ReasonPhrase = reason;
            this.Ext_Text_1 = job.Resolution;
            this.ContainerType = job.ContainerType;
            this.RetryCount = job.RetryCount;
            this.CreateDate = DateTime.UtcNow;
            ParseReason(job, reason);
            
            
        }

        /// <summary>
        /// Copies every property, including NotificationId and CreateDate, so the clone keeps the
        /// original timestamp instead of taking a new one.
        /// </summary>
        public Notification(Notification notification)
        {
            this.ContainerId = notification.ContainerId;
            this.NotificationId = notification.NotificationId;
            this.JobId = notification.JobId;
            this.UserId = notification.UserId;
            this.ItemId = notification.ItemId;
            this.ItemType = notification.ItemType;
            this.RootFolderId = notification.RootFolderId;
            this.ParentId = notification.ParentId;
            this.ChangeType = notification.ChangeType;
            this.ChangeDirection = notification.ChangeDirection;
            this.Status = notification.Status;
            this.CreateDate = notification.CreateDate;
            this.ActionDetails = notification.ActionDetails;
            this.ReasonPhrase = notification.ReasonPhrase;
            this.Ext_Text_1 = notification.Ext_Text_1;
            this.Message = notification.Message;
            this.SourcePath = notification.SourcePath;
            this.DestinationPath = notification.DestinationPath;
            this.FileName = notification.FileName;
            this.MessageSuffix = notification.MessageSuffix;
            this.RetryCount = notification.RetryCount;
        }

       public long ContainerType { get; set; }
        public long NotificationId { get; set; }
        public long JobId { get; private set; }
        public long UserId { get; private set; }
        public long ContainerId { get; private set; }
        public long ItemId { get; private set; }
        public long ItemType { get; private set; }
        public long RootFolderId { get; private set; }
        public long ParentId { get; private set; }
        public long ChangeType { get; private set; }
        public long ChangeDirection { get; private set; }
        public long Status { get; private set; }
        public DateTime CreateDate { get; private set; }
        public string ActionDetails { get; private set; }
        public string ReasonPhrase { get; private set; }

        /// <summary>
        /// Text that will appear in notification dialog
        /// </summary>
        public string Message { get; private set; }
        public string SourcePath{ get; private set; }
        public string DestinationPath { get; private set; }
        public string FileName { get; private set; }
        public string Ext_Text_1 { get; private set; }
        public string MessageSuffix { get; private set; }
        public long RetryCount { get; set; }

        /// <summary>
        /// The suffix is set before the title and file name because both the rename check and the
        /// reason text read MessageSuffix. GetMessage never returns null, so the ToLower call below
        /// always has a string to work on.
        /// </summary>
        private void ParseReason(Job job, string reason)
        {
            this.SourcePath = job.SourcePath; 
            this.DestinationPath = job.DestinationPath;
            this.FileName = Path.GetFileName(job.DestinationPath ?? job.SourcePath);
            this.MessageSuffix = GetMessage(job,reason);
            // A retried remote Create whose reason contains "checkout" (case-sensitive) gets the
            // title "Sync Pending". Enum members are compared with the stored longs through
            // GetHashCode. In every other case the title is the change word followed by the status
            // name: a Create or MarkupChange with status Success reads "Sync Success", other
            // change types use their enum name, and a conflicted job leaves the first word empty,
            // which gives " Conflicted" with a leading space.
            if (Status == (int)NotificationStatus.Retried && reason != null && reason.Contains("checkout") && job.ChangeDirection == SyncDirection.Remote.GetHashCode() && job.ChangeType == Models.ChangeType.Create.GetHashCode())//For offline environment it does not fail when the file is locked by the user
            {
                this.Message = string.Format("{0} {1}",Status==(int)NotificationStatus.Conflicted ? string.Empty : ((ChangeType)this.ChangeType==Models.ChangeType.Create || (ChangeType)this.ChangeType==Models.ChangeType.MarkupChange) ? "Sync" : ((ChangeType)this.ChangeType).ToString(), "Pending");
            }
            else this.Message = string.Format("{0} {1}", Status == (int)NotificationStatus.Conflicted ? string.Empty : ((ChangeType)this.ChangeType == Models.ChangeType.Create || (ChangeType)this.ChangeType == Models.ChangeType.MarkupChange) ? "Sync" : ((ChangeType)this.ChangeType).ToString(), ((NotificationStatus)this.Status).ToString());

            // Renames show both names: source C:\a\old.txt and destination C:\a\new.txt give
            // "old.txt -> new.txt". The suffix is lower-cased before the test, so "rename" matches
            // in any case.
            if (MessageSuffix.ToLower().Contains("rename") && !string.IsNullOrEmpty(SourcePath) && !string.IsNullOrEmpty(DestinationPath))
            {
                this.FileName = Path.GetFileName(SourcePath) + " -> " + Path.GetFileName(DestinationPath);
            }
            else
            {
                // Prefers the destination name and falls back to the source only when
                // DestinationPath is null, not when it is empty.
                this.FileName = Path.GetFileName(DestinationPath ?? SourcePath);
            }

            // Conflicted notifications keep the raw reason. All others get a prefix, so a retried
            // Create on new.txt with reason "timeout" gives "new.txt Sync failed : timeout".
            if (Status == (int)NotificationStatus.Conflicted)
            {
                this.ReasonPhrase = reason;    
            }
            else this.ReasonPhrase = string.Format("{0} {1} : {2}", FileName, MessageSuffix, reason);
            
        }

        /// <summary>
        /// Returns a phrase only for Success, Retried and Conflicted. Any other Status yields an
        /// empty string. Create and MarkupChange are always worded as syncing.
        /// </summary>
        private string GetMessage(Job job, string reason)
        {
            string message = string.Empty;

            var changeType = (ChangeType)this.ChangeType;
            
            if (Status == (int)NotificationStatus.Success)
            {
                // Builds the past tense of the change. Create and MarkupChange give "Synced" and
                // OnHold gives "onhold". Any other enum name gets "d" appended and is lower-cased,
                // so a name such as "Rename" would read "has been successfully renamed".
                message = string.Format("has been successfully {0}", (changeType==Models.ChangeType.Create || changeType == Models.ChangeType.MarkupChange) ? "Synced" : changeType == Models.ChangeType.OnHold ? changeType.ToString().ToLower() : (changeType + "d").ToLower());
            }
            else if (Status == (int)NotificationStatus.Retried)
            {
                 // Uses the same checkout test as ParseReason, so the suffix and the title agree
                 // on "Sync Pending".
                 if (reason != null && reason.Contains("checkout") && job.ChangeDirection == SyncDirection.Remote.GetHashCode() && job.ChangeType == Models.ChangeType.Create.GetHashCode())
                {
                    message = "Sync Pending";
                }
                 else if(changeType == Models.ChangeType.Rotate)
                 {
                     message = "Rotation failed";
                 }
                 else
                {
                    // A Create becomes "Sync failed". Other types become their enum name followed
                    // by " failed".
                    message = ((ChangeType)this.ChangeType == Models.ChangeType.Create || (ChangeType)this.ChangeType == Models.ChangeType.MarkupChange) ? "Sync" : ((ChangeType)this.ChangeType).ToString();
                    message += " failed";
                }
            }
            else if (Status == (int)NotificationStatus.Conflicted)
            { 
                // Rotate has its own wording. Other types use "Syncing" or the lower-cased enum
                // name, so a conflicted Create reads "conflicted while Syncing".
                if(changeType == Models.ChangeType.Rotate)
                    message = "conflicted while rotating";
                else
                message = "conflicted while " + ((ChangeType)this.ChangeType == Models.ChangeType.Create || (ChangeType)this.ChangeType == Models.ChangeType.MarkupChange ? "Syncing" : ((ChangeType)this.ChangeType).ToString().ToLower());
            }

            return message;
        }
    }
}
