/*
 * Polls a remote change feed every 10 seconds for the logged-in user and turns what it returns
 * into sync work. A shared sync context marks the feed position: a missing context is fetched
 * fresh and stored without applying any changes. A known context is sent with the user's container
 * ids, and the returned context replaces it and is stored in the user repository. The timer only
 * runs between StartObserving and StopObserving, and the IsActive flag keeps two polling passes
 * from running at once. The helpers flag duplicate change items, optionally append each change set
 * to a temp-file log, and compare incoming download paths with queued upload jobs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Proxy;
using Dalnotix.Synchronization.Framework.StorageProviders;
using Dalnotix.Synchronization.Framework.Workers;

namespace Dalnotix.Synchronization.Framework.Monitor
{
    public partial class FeedSystemWatcher : BaseMonitor
    {
        #region fields and properties

        /// <summary>
        /// Feed position sent with each change request; empty or null means the next pass fetches
        /// the current position and applies no changes on that pass.
        /// </summary>
        private string _syncContext;
        
        /// <summary>
        /// Stores the singleton instance
        /// </summary>
        private static readonly FeedSystemWatcher instance = new FeedSystemWatcher();

        private Timer timer;

        /// <summary>
        /// Implements singleton pattern
        /// </summary>
        private FeedSystemWatcher()
        {
            // Created disabled; once enabled, AutoReset (true by default) repeats the tick every
            // 10 s, and Elapsed runs on thread-pool threads, so a tick can arrive while the
            // previous pass is still running.
            this.timer = new Timer(10000); //10 seconds
            this.timer.Enabled = false;
            this.timer.Elapsed += (o, e) => this.GetChangeSet();
        }

        public static FeedSystemWatcher Instance
        {
            get { return instance; }
        }

        #endregion fields and properties

        #region methods

        /// <summary>
        /// Seeds the context before enabling; passing null or empty makes the first tick adopt the
        /// server's current position instead of catching up from a stored one.
        /// </summary>
        public void StartObserving(string lastSyncContext)
        {
            this._syncContext = lastSyncContext;
            this.timer.Enabled = true;
        }

        /// <summary>
        /// Resumes with whatever context is already held in memory.
        /// </summary>
        internal void StartObserving()
        {
            this.timer.Enabled = true;
        }

        
        public void StopObserving()
        {
            this.timer.Enabled = false;
        }

        public bool IsEnabled
        {
            get { return this.timer.Enabled; }
        }

        /// <summary>
        /// Asks for changes with no containers and an empty context only to read the current
        /// LastSyncContext; a null response yields an empty string, which keeps the next pass on
        /// the first-time path.
        /// </summary>
        internal string GetLastSyncContext()
        {
            IChangeSet changeSet = new ChangeSetProxy().GetChanges(new int[0], string.Empty);
            if (changeSet == null)
                return string.Empty;
            return changeSet.LastSyncContext;
        }

        /// <summary>
        /// One polling pass: either establish the feed position, or fetch changes since it, enqueue
        /// them and persist the new position.
        /// </summary>
        internal void GetChangeSet()
        {
            // A pass still running makes this tick return at once; the finally block below clears
            // the flag when a pass ends.
            if (this.IsActive)
                return;
            this.IsActive = true;
            int userId = SyncFrameworkInitializer.Provider.User.UserId;
            IDataBaseIO dbHelper = SyncFrameworkInitializer.DbHelper;
            // A negative id is only traced; the pass continues with it.
            if (userId < 0)
                Trace.TraceError("Invalid UserId {0} encountered!", userId);
            
            try
            {
                Log.WriteLog("Check server changes - start");
                // First-time path: adopt the server's current position and persist it, so changes
                // older than that point are not replayed.
                if (string.IsNullOrEmpty(this._syncContext))
                {
                    Log.WriteLog("Getting sync context for the first time...");
                    this._syncContext = GetLastSyncContext();
                    dbHelper.UserRepository.UpdateLastSyncContext(this._syncContext, userId);
                    Trace.TraceInformation("Updated sync context for the first time.");
                }
                else
                {
                    // The request is scoped to the containers stored for this user.
                    IEnumerable<int> containerIds = dbHelper.ContainerRepository.GetByUserId(userId).Select(p => (int)p.ContainerId);
                    if (containerIds != null && containerIds.Count() > 0)
                    {
                        ChangeSetProxy proxy = new ChangeSetProxy();
                        IChangeSet changeSet = proxy.GetChanges(containerIds, this._syncContext);
                        // The unlinked check comes before the null-ChangeSet check, so an unlinked
                        // response forces logout even with no items; returning still runs finally,
                        // which clears IsActive.
                        if (changeSet != null && !changeSet.IsLinked)
                        {
                            Log.WriteLog("this system is no more linked, logging out user...");
                            SyncFrameworkInitializer.Logout(true);
                            Trace.TraceInformation("Force logout user:{0} !", userId);
                            return;
                        }
                        else if (changeSet == null || changeSet.ChangeSet == null)
                        {
                            Log.WriteLog("Error: Request for checking server changes resulted in an exception!!");
                            this.IsActive = false;
                            return;
                        }
                        else if (changeSet != null && changeSet.ChangeSet != null)
                        {
                            // The duplicate flag only goes into the change-set log; every item,
                            // duplicates included, is still enqueued.
                            bool hasDuplicateCI = hasAnyIChangeItemWithDuplicateAction(changeSet);
                            writeCSLog(changeSet,hasDuplicateCI,this._syncContext);
                            // The context advances before jobs are enqueued; if enqueueing throws,
                            // the catch skips the persisting call below, leaving the database on
                            // the older context while memory holds the new one.
                            this._syncContext = changeSet.LastSyncContext;
                            if (changeSet.ChangeSet.Any())
                            {
                                Log.WriteLog(string.Format("Received {0}# of changes from remote fs.", changeSet.ChangeSet.Count()));
                                createAndEnqueueJobs(changeSet.ChangeSet, userId, dbHelper);                                
                            }
                            else
                            {
                                Log.WriteLog("No changes found");
                            }
                            dbHelper.UserRepository.UpdateLastSyncContext(this._syncContext, userId);
                        }
                        else
                        {
                            Log.WriteLog("No changeset received");
                        }
                    }
                    else
                    {
                        //do not perform any operations if there are no containers...   
                        this._syncContext = GetLastSyncContext();
                        dbHelper.UserRepository.UpdateLastSyncContext(this._syncContext, userId);
                    }
                }
                Log.WriteLog("Check server changes - stop");

            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, so the timer keeps polling on later
                // ticks.
                Log.WriteLog(ex, Severity.Error);
                Trace.TraceError("Error occured while getting changes in remote fs & applying them! Error Message:{0}", ex.Message);
                Trace.TraceError(ex.StackTrace);
            }
            finally
            {
                // Runs on every exit path, including the early returns above.
                this.IsActive = false;
            }
        }

        /// <summary>
        /// Counts items that match another in all ten key fields; for example, 5 items giving 4
        /// distinct keys are reported as 1 duplicate and the method returns true.
        /// </summary>
        private bool hasAnyIChangeItemWithDuplicateAction(IChangeSet cs)
        {
            if (cs == null || cs.ChangeSet == null || cs.ChangeSet.Count() <= 0)
                return false;
            int totalCICount = cs.ChangeSet.Count();
            HashSet<string> keySet = new HashSet<string>();

            foreach (IChangeItem ci in cs.ChangeSet)
            {
                // Fields are tab-joined into one string, so two items count as equal only if every
                // one of these values matches.
                string key = string.Join("\t", ci.ParentType, ci.RootFolderId, ci.ParentFolderID, ci.ParentID, ci.ItemId, ci.ItemType, ci.ActivityType, ci.ActionDescription, ci.ModifyDateUTCString, ci.HasPermission);
                keySet.Add(key);
            }

            if (totalCICount != keySet.Count)
            {
                string error = string.Format("ERROR: {0}# of Changed Items received with {1}# of duplicate ActionDescription! This will cause system to behave abnormally!",
                    totalCICount, totalCICount - keySet.Count);
                Trace.TraceError(error);                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writing change set retirved into file. This is currently used for debugging purpose.
        /// </summary>
        private void writeCSLog(IChangeSet cs, bool hasDuplicateCI, string syncContext)
        {
            // Logging runs only when the WriteChangesetLog setting is exactly "1"; a missing key
            // or any other value returns at once.
            string epochEnabled = ConfigurationManager.AppSettings["WriteChangesetLog"];
            if (epochEnabled == null || epochEnabled != "1")
                return;
            
            if (cs != null && cs.ChangeSet != null && cs.ChangeSet.Any())
            {
                // The file is appended to in the system temp directory; GetTempPath ends with a
                // separator, so plain concatenation yields a valid path.
                string file = Path.GetTempPath() + Management.ApplicationChangesetLogFileName;
                string writtenDate = string.Format("{0} {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
                try
                {
                    using (StreamWriter streamWriter = new StreamWriter(file, true))
                    {
                        streamWriter.WriteLine("{0}: ****************************[Sync Context: {1}] {2} ***********************************", writtenDate, syncContext, hasDuplicateCI ? " Warning: Duplicate Change Items Present! " : "");
                        streamWriter.WriteLine(string.Format("{0}: # of Changeset(s) Arrived: {1}", writtenDate, cs.ChangeSet.Count()));
                        streamWriter.WriteLine("Changeset #\tContainer Id\tItemId\tActionDescription\tProject ID\tItem Type");
                        int index = 0;
                        foreach (IChangeItem ci in cs.ChangeSet)
                        {
                            index++;
                            // Rows are numbered from 1, in the order the change set enumerates
                            // them.
                            streamWriter.WriteLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}", index, ci.ParentID, ci.ItemId, ci.ActionDescription, ci.ParentID, ci.ItemType));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A write failure is traced as a warning and swallowed, so logging never stops
                    // a polling pass.
                    Trace.TraceWarning("Failed to log change-sets to file:{0}! Exception Encountered:{1}", file, ex.Message);
                    Trace.TraceWarning(ex.StackTrace);
                }
                
            }
        }

        /// <summary>
        /// Returns the first '|' token, trimmed; for example "C:\a.txt | x" gives "C:\a.txt", and
        /// text with no '|' is returned whole.
        /// </summary>
        private string parseFilePathFromRemoteUploadJob(string actionDetails)
        {
            string[] actionDescTokens = actionDetails.Split('|');
            if (actionDescTokens == null || actionDescTokens.Length < 1)
                return null;
            return actionDescTokens[0].Trim(); //return file path...            
        }

        /// <summary>
        /// Returns the second '|' token, trimmed, or null when there is no '|'; for example "x|
        /// C:\a.txt |y" gives "C:\a.txt".
        /// </summary>
        private string parseFilePathFromRemoteDownloadJob(string actionDetails)
        {
            string[] actionDescTokens = actionDetails.Split('|');
            if (actionDescTokens == null || actionDescTokens.Length < 2)
                return null;
            return actionDescTokens[1].Trim(); //return file path...            
        }

        /// <summary>
        /// 1. if upload job exists for the same item in queue which has matching file path - we can skip
        /// 2. if the item queued is for download (ItemType == 3, ChangeType == 1) skip it if 1 satisfies
        /// </summary>
        private bool hasDuplicateUploadJobInQue(IChangeItem ci, IJobRepository repo)
        {        
            // ParentID is used as the container id and RootFolderId as the user id in the job
            // query below.
            int containerid = ci.ParentID;
            int userId = ci.RootFolderId;
            ChangeType changeType = (ChangeType)ci.ActivityType;
            ItemType itemType = (ItemType)ci.ItemType;
            
            //we might need to include for folder renamed, but not its children items changes....
            if (changeType != ChangeType.New || itemType != ItemType.File)
                return false;
            // Only new-file items with a non-empty description that yields a path go on to the
            // queue lookup.
            if (string.IsNullOrEmpty(ci.ActionDescription))
                return false;
            string filePathToDownload = parseFilePathFromRemoteDownloadJob(ci.ActionDescription);
            if (string.IsNullOrEmpty(filePathToDownload))
                return false;

            // Each upload job for the same container, change type and user is checked; a path
            // match ignores case, and a job whose details yield no path is traced and skipped so
            // later jobs can still match.
            Job[] jobs = repo.GetMatchingJobs(containerid, SyncDirection.Upload, changeType, userId);
            if (jobs != null && jobs.Length > 0)
            {
                foreach (Job j in jobs)
                {
                    string filePathToUpload = this.parseFilePathFromRemoteUploadJob(j.ActionDetails);
                    if (string.IsNullOrEmpty(filePathToUpload))
                    {
                        string error = string.Format("Invalid File Upload Job [ID:{0}] to Remote encoutered, [ActionDetails:{1}] !", j.JobId, j.ActionDetails);
                        Trace.TraceError(error);                        
                    }
                    else if (filePathToDownload.Equals(filePathToUpload, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            return false;
        }

        #endregion methods
    }
}
