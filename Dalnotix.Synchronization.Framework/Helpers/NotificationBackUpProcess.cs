/*
 * Moves a batch of successful notifications out of the database into a hidden file of encrypted
 * JSON in the database folder once their count reaches a threshold. Execute checks the count and
 * fetches the batch, rejects the call if a backup is already flagged as running, then, under a
 * lock, sets the busy flag and runs performBackup. performBackup writes the file, hides it and
 * deletes the batch from the database. It returns true only when the file was written and the rows
 * deleted.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Alphaleonis.Win32.Filesystem;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    internal sealed class NotificationBackUpProcess
    {
        /// <summary>
        /// The placeholder takes the local time as a date string with colons replaced by hyphens,
        /// since Windows file names cannot contain colons.
        /// </summary>
        private const string _backUpFileNamePrefix = "NotificationBackup-{0}.bak";

        /// <summary>
        /// m_lockThis guards only the busy flag; m_lock below serialises whole backups.
        /// </summary>
        private readonly object m_lockThis;
        private readonly object m_lock;
        private bool m_isBusy;    

        /// <summary>
        /// Defaults to a 1200-notification threshold and batches of 400.
        /// </summary>
        internal NotificationBackUpProcess():this(1200, 400)
        {   
        }
        
        /// <summary>
        /// These initial values are always replaced, because both constructors end in the
        /// two-argument one.
        /// </summary>
        private readonly int _thresholdForNotificationBackUp = 1200;
        private readonly int _notificationBackUpRecordCount = 410;

        internal NotificationBackUpProcess(int thresholdForNotificationBackUp, int notificationBackUpRecordCount)
        {
            _thresholdForNotificationBackUp = thresholdForNotificationBackUp;
            _notificationBackUpRecordCount  = notificationBackUpRecordCount;
            m_lock = new object();
            m_lockThis = new object();
            m_isBusy = false;
        }

        public bool Execute()
        {
            INotificationRepository repo = SyncFrameworkInitializer.DbHelper.NotificationRepository;
            int totalNotificationItemCount = repo.SuccessfulNotificationCount();
            // With a threshold of 1200, a count of 1199 skips the backup and 1200 backs up one
            // batch.
            if (totalNotificationItemCount < _thresholdForNotificationBackUp)
                return false;
            var notificationsToBackup = repo.GetNotificationListForBackup(_notificationBackUpRecordCount, 0);
            if (!notificationsToBackup.Any())
                return false;

            // A caller that passes this check before another caller sets the flag waits on m_lock
            // and then runs its own backup with the batch it already fetched.
            if (IsBusy)
            {
                Trace.TraceWarning("Rejecting Notification Back-up request because it's already in progress!");
                return false;
            } 
            lock (m_lock)
            {
                // The busy flag is set and cleared through the start and finish actions passed to
                // this helper.
                using (new AutoExecuteStartFinishTasks(() => IsBusy = true,
                    () => IsBusy = false))
                {
                    return performBackup(repo, notificationsToBackup, totalNotificationItemCount);
                }
            }            
        }

        public bool IsBusy
        {
            get { lock (m_lockThis) { return m_isBusy; } }
            private set { lock (m_lockThis) { m_isBusy = value; } }
        }

        private bool performBackup(INotificationRepository repo, System.Collections.Generic.IEnumerable<Notification> notificationsToBackup, int totalNotificationItemCount)
        {
            string backUpFileName = string.Format(_backUpFileNamePrefix, DateTime.Now.ToSqlLiteDateTimeString().Replace(":", "-"));
            backUpFileName = Path.Combine(Metadata.DatabaseFolder, backUpFileName);
            Trace.TraceInformation("Backing up {0}# of total {1}# of notifications to File:{2}",
                notificationsToBackup.Count(), totalNotificationItemCount, backUpFileName);
            // A leftover file with the same name is deleted so the write below starts from an
            // empty file.
            if (File.Exists(backUpFileName))
            {
                Trace.TraceWarning("Deleting Back-up File:{0}! Control should never reach here!", backUpFileName);
                File.Delete(backUpFileName);
            }
            // The whole batch is serialised to JSON and encrypted with Management.PassKey before
            // anything touches the disk.
            string serializeResult = Cryptography.Encrypt(JsonConvert.SerializeObject(notificationsToBackup), Management.PassKey);
            try
            {
                // On a write failure the method returns before any rows are deleted, so the
                // notifications stay in the database.
                File.WriteAllText(backUpFileName, serializeResult);
                Trace.TraceInformation("Notification Back-up File:{0} written successfully [saved {1}# of total {2}# of notifications]", backUpFileName, notificationsToBackup.Count(), totalNotificationItemCount);
            }
            catch (Exception firstEx)
            {
                Trace.TraceError("Failed to Back-up {0}# of total {1}# of notifications to File:{2}",
                    notificationsToBackup.Count(), totalNotificationItemCount, backUpFileName);
                Trace.TraceError("Exception Caught:{0}", firstEx.Message);
                Trace.TraceError("Exception Stack Trace:{0}", firstEx.StackTrace);
                return false;
            }

            try
            {
                // Hiding the file is best effort; a failure is logged and the backup goes on.
                File.SetAttributes(backUpFileName, System.IO.FileAttributes.Hidden);
            }
            catch (Exception)
            {
                Trace.TraceError(string.Format("Failed to set attribute to hidden for backup file at path : {0}", backUpFileName));
                //do nothing, its hidden thing
            }

            try
            {
                // Rows are deleted only after the file exists; if this fails, both the file and
                // the rows remain, so the same records may be backed up again on a later run.
                repo.RangeDelete(notificationsToBackup);
            }
            catch (Exception exDbDelete)
            {
                Trace.TraceError("Failed to delete {0}# of notifications from database!", notificationsToBackup.Count());
                Trace.TraceError("Exception Caught:{0}", exDbDelete.Message);
                Trace.TraceError("Exception Stack Trace:{0}", exDbDelete.StackTrace);
                return false;
            }
            return true;
        }
    }
}
