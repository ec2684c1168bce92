/*
 * Integration tests for the data access layer against real database files under a temporary root.
 * The root is named by XDG_CONFIG_HOME, which a static initializer sets before any DataBaseIO is
 * built. Every test begins with a cleared database, a freshly created schema and a loaded cache,
 * and ends with the database cleared and the root deleted. Most tests write through a repository,
 * read the cache, then call initializeDataCache and read again. Equal results before and after
 * that reload show the change reached both the cache and the stored rows.
 */
using System;
using System.IO;
using System.Linq;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Xunit;

namespace Dalnotix.Synchronization.Tests
{
    /// <summary>
    /// The databases live under ApplicationData (XDG_CONFIG_HOME on Linux), pointed once at a temporary folder.
    /// DataBaseIO keeps one cache per process, so the database tests run one after another.
    /// </summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection
    {
    }

    [Collection("Database")]
    public class DalTests : IDisposable
    {
        /// <summary>
        /// Static, so createDataRoot runs before the first instance is built and the variable is
        /// set before the DataBaseIO field below is created.
        /// </summary>
        private static readonly string DataRoot = createDataRoot();
        private readonly DataBaseIO _db = new DataBaseIO(Metadata.ApplicationDB);

        public DalTests()
        {
            // If Metadata resolved its folder outside the temporary root, the test stops here
            // instead of clearing a database elsewhere.
            Assert.StartsWith(DataRoot, Metadata.DatabaseFolder);
            // Clear, create the schema, then load the cache, in this order, so each test starts
            // from empty tables and a cache that matches them.
            _db.ClearDataBase();
            Assert.True(_db.CreateDataBaseSchema());
            _db.initializeDataCache();
        }

        public void Dispose()
        {
            // Clears the database, then removes the whole temporary folder tree.
            _db.ClearDataBase();
            Directory.Delete(DataRoot, true);
        }

        private static string createDataRoot()
        {
            // A GUID in the name keeps separate runs from sharing a folder.
            string root = Path.Combine(Path.GetTempPath(), "dal-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
            return root;
        }

        [Fact]
        public void Schema_IsCreatedOnce_AndOpenedAgainWithItsData()
        {
            // Each schema script key is a file path that must exist once the schema has been
            // created.
            Assert.All(Metadata.Scripts.Keys, path => Assert.True(File.Exists(path), path));

            // Stores a setting, then creates the schema again. Reading the value after the reload
            // shows the second call kept the existing tables and rows.
            Assert.True(_db.ApplicationSettingsRepository.Add("restrictedchar", "*?"));
            Assert.True(_db.CreateDataBaseSchema());
            _db.initializeDataCache();

            Assert.Equal("*?", _db.ApplicationSettingsRepository["restrictedchar"]);
        }

        [Fact]
        public void UsersAndSettings_RoundTripThroughDatabaseAndCache()
        {
            // The apostrophe in the name checks that quoted text survives the round trip through
            // the database.
            Assert.Equal(1, _db.UserRepository.Create(new User { UserId = 7, UserName = "Ann O'Neil", Login = "ann", Password = "secret", AppId = 1, IsActive = true, UserLastSyncContext = "ctx" }));
            Assert.Equal(1, _db.UserSettingRepository.Create(new UserSetting { UserId = 7, LocalPath = "/home/ann/Sync", DownloadLimit = -1, UploadLimit = -1, ExcludeList = ".tmp", OtherSettings = string.Empty, Notification = 1 }));
            // Reads the active user's setting, changes a spare numeric column and writes the row
            // back.
            UserSetting setting = _db.UserSettingRepository.GetActiveUserSetting();
            setting.Ext_Number_1 = 3;
            Assert.Equal(1, _db.UserSettingRepository.Update(setting));
            Assert.Equal(1, _db.UserRepository.UpdateLastSyncContext("ctx-2", 7));
            Assert.True(_db.ApplicationSettingsRepository.SetAutoUpdateUrl("http://localhost/update"));
            // A second setting row, for user 8, whose path is then changed through
            // SetSyncPathForActiveUser by passing that user's id.
            Assert.Equal(1, _db.UserSettingRepository.Create(new UserSetting { UserId = 8, LocalPath = "/home/bob/Sync", ExcludeList = string.Empty, OtherSettings = string.Empty }));
            Assert.True(_db.UserSettingRepository.SetSyncPathForActiveUser(8, "/home/bob/Moved"));

            // After this reload, every read below comes from stored rows rather than from what the
            // calls above put in the cache.
            _db.initializeDataCache();

            User user = _db.UserRepository.GetActiveUser();
            Assert.Equal("Ann O'Neil", user.UserName);
            Assert.Equal("ctx-2", user.UserLastSyncContext);
            // The NoCache variant reads the active user id from the database itself.
            Assert.Equal(7, _db.UserRepository.GetActiveUserIdNoCache());
            setting = _db.UserSettingRepository.GetActiveUserSetting();
            // User 7's path is unchanged while user 8's row holds the moved path, so the path
            // change touched only the given user.
            Assert.Equal("/home/ann/Sync", setting.LocalPath);
            Assert.Equal("/home/bob/Moved", _db.UserSettingRepository.GetById(8).LocalPath);
            Assert.Equal(3, setting.Ext_Number_1);
            // ExcludeList is exposed as ExcludeExtensions, and a single entry gives a one-element
            // array.
            Assert.Equal(new[] { ".tmp" }, setting.ExcludeExtensions);
            Assert.Equal("http://localhost/update", _db.ApplicationSettingsRepository.GetAutoUpdateUrl());
        }

        [Fact]
        public void ContainerFlush_DropsLocalOnlyAndMarksInterrupted_InDatabaseAndCache()
        {
            createActiveUser(7);
            IContainerRepository containers = _db.ContainerRepository;
            // Three containers, one for each status that the flush treats differently.
            containers.Create(new Container { ContainerId = 11, ContainerName = "Local only", UserId = 7, SyncStatus = (long)SyncStatus.LocalOnly });
            containers.Create(new Container { ContainerId = 12, ContainerName = "Syncing", ContainerNumber = "P-12", UserId = 7, SyncStatus = (long)SyncStatus.InProgress });
            containers.Create(new Container { ContainerId = 13, ContainerName = "Done", UserId = 7, SyncStatus = (long)SyncStatus.AllSynced });

            // Flush for user 7 drops the LocalOnly container, turns InProgress into Error and
            // leaves AllSynced unchanged.
            containers.Flush(7);
            // Packs id and status into one number so that sorted arrays compare both at once. It
            // is read before the reload, so it reflects the cache.
            long[] cached = containers.GetAllLocalContainers().Select(x => x.ContainerId * 10 + x.SyncStatus).OrderBy(x => x).ToArray();
            _db.initializeDataCache();
            // Read after the reload, so it reflects the database. Equality with the cached array
            // shows the flush reached both.
            long[] stored = _db.ContainerRepository.GetAllLocalContainers().Select(x => x.ContainerId * 10 + x.SyncStatus).OrderBy(x => x).ToArray();

            Assert.Equal(new long[] { 12 * 10 + (long)SyncStatus.Error, 13 * 10 + (long)SyncStatus.AllSynced }, cached);
            Assert.Equal(cached, stored);
            // The other columns of a flushed container are kept, here its number.
            Assert.Equal("P-12", _db.ContainerRepository.GetById(12).ContainerNumber);
        }

        [Fact]
        public void Jobs_GetIdsFromDatabase_AndRetryOfFailedJobsMakesThemPendingInDatabaseAndCache()
        {
            createActiveUser(7);
            _db.ContainerRepository.Create(new Container { ContainerId = 11, ContainerName = "P", UserId = 7, SyncStatus = (long)SyncStatus.AllSynced });
            var jobs = new[]
            {
                newJob(11, 100, JobStatus.Pending),
                newJob(11, 101, JobStatus.ErrorRetriable)
            };
            // One list holding two jobs. ChangeContainerStatus is passed as a callback so that
            // creating jobs can update the container. The call is expected to return 1.
            Assert.Equal(1, _db.JobRepository.CreateJobsInBatch(new[] { jobs.ToList() }, _db.ContainerRepository.ChangeContainerStatus));
            // A job for item 100 already exists, so this one is not created and the call returns
            // 0.
            Assert.Equal(0, _db.JobRepository.Create(newJob(11, 100, JobStatus.Pending), _db.ContainerRepository.ChangeContainerStatus));
            // Through the callback, the container moved from AllSynced to InProgress.
            Assert.Equal((long)SyncStatus.InProgress, _db.ContainerRepository.GetById(11).SyncStatus);

            // Turns job 101 from ErrorRetriable into Pending, so both jobs are pending afterwards.
            _db.JobRepository.RetryFailedJobs();
            Job[] cached = _db.JobRepository.GetMatchingJobs(JobStatus.Pending);
            _db.initializeDataCache();
            Job[] stored = _db.JobRepository.GetMatchingJobs(JobStatus.Pending);

            // The JobId values on the jobs array are compared, so the batch insert must have
            // written the database ids back onto those objects.
            Assert.Equal(jobs.Select(x => x.JobId), cached.Select(x => x.JobId).OrderBy(x => x));
            Assert.Equal(cached.Select(x => x.JobId).OrderBy(x => x), stored.Select(x => x.JobId).OrderBy(x => x));
            Assert.Equal(new long[] { 100, 101 }, stored.Select(x => x.ItemId).OrderBy(x => x));
            // ActionDetails as built by newJob is read back unchanged.
            Assert.Equal("/P/doc-101.txt", stored.Single(x => x.ItemId == 101).ActionDetails);
        }

        [Fact]
        public void FoldersAndDocuments_RoundTripAndDeleteWithTheirFolder()
        {
            IFolderRepository folders = _db.FolderRepository;
            IDocumentRepository documents = _db.DocumentRepository;
            // One fixed time is used for every row and compared after reading back.
            var syncTime = new DateTime(2024, 5, 6, 7, 8, 9);
            folders.Create(new Folder { FolderId = 20, ContainerId = 11, FolderName = "Plans", FolderRelativePath = "P/Plans", FolderIdRelativePath = "20", FolderLastSyncTime = syncTime });
            // Folder 21 sits under folder 20, and its id path joins the ids with a backslash.
            folders.Create(new Folder { FolderId = 21, ContainerId = 11, FolderName = "Old", FolderRelativePath = "P/Plans/Old", FolderIdRelativePath = "20\\21", ParentFolderId = 20, FolderLastSyncTime = syncTime });
            documents.Create(new Document { DocumentId = 30, FolderId = 21, ContainerId = 11, DocumentName = "a'b.pdf", FolderRelativePath = "P/Plans/Old", FolderIdRelativePath = "20\\21", RevisionNumber = 2, DocumentSize = 1024, ItemHash = "h1", DocumentLastSyncTime = syncTime });
            documents.Create(new Document { DocumentId = 31, FolderId = 20, ContainerId = 11, DocumentName = "c.pdf", FolderRelativePath = "P/Plans", FolderIdRelativePath = "20", RevisionNumber = 1, DocumentSize = 10, DocumentLastSyncTime = syncTime });
            // Folder 121's id path contains "21" as text. It checks that deleting folder 21 leaves
            // folder 121 and its document 32 alone.
            folders.Create(new Folder { FolderId = 121, ContainerId = 11, FolderName = "Site", FolderRelativePath = "P/Site", FolderIdRelativePath = "121", FolderLastSyncTime = syncTime });
            documents.Create(new Document { DocumentId = 32, FolderId = 121, ContainerId = 11, DocumentName = "d.pdf", FolderRelativePath = "P/Site", FolderIdRelativePath = "121", RevisionNumber = 1, DocumentSize = 5, DocumentLastSyncTime = syncTime });

            // A lookup with different letter case still finds "a'b.pdf".
            Document document = documents.GetByFolderIdContainerIdAndName(11, 21, "A'B.PDF");
            Assert.Equal(30, document.DocumentId);
            Assert.Equal(syncTime, document.DocumentLastSyncTime);
            // The id path is read back with a trailing backslash added.
            Assert.Equal("20\\21\\", document.FolderIdRelativePath);
            // The relative-path lookup also ignores case.
            Assert.Equal(21, folders.GetByContainerIdsRelativePath(11, "p/plans/old").FolderId);
            // 1034 is 1024 from document 30 in subfolder 21 plus 10 from document 31 directly in
            // folder 20. Document 32, in folder 121, is not counted.
            Assert.Equal(1034, folders.GetChildItemsSize(11, 20));
            // Creating a folder whose id already exists returns 1 and replaces the stored row, so
            // the name becomes Drawings.
            Assert.Equal(1, folders.Create(new Folder { FolderId = 20, ContainerId = 11, FolderName = "Drawings", FolderRelativePath = "P/Drawings", FolderIdRelativePath = "20", FolderLastSyncTime = syncTime }));
            Assert.Equal("Drawings", folders.GetById(20).FolderName);

            // Deletes folder 21 together with its document 30. Folder 20's document 31 and folder
            // 121 with document 32 remain.
            folders.Delete(11, 21);

            Assert.Null(folders.GetById(21));
            Assert.Null(documents.GetById(30));
            Assert.NotNull(documents.GetById(31));
            Assert.NotNull(folders.GetById(121));
            Assert.NotNull(documents.GetById(32));
        }

        [Fact]
        public void Notifications_RecentActivityAndBackupReturnTheirRows_AndBackupRemovesThem()
        {
            createActiveUser(7);
            INotificationRepository notifications = _db.NotificationRepository;
            // Three Succeeded notifications over users 7 and 8, plus one Failed and one Dismissed.
            // All are built from jobs with distinct item ids.
            Notification older = newNotification(7, 11, 100, NotificationStatus.Succeeded);
            System.Threading.Thread.Sleep(1100); // creation dates are stored to the second
            Notification newer = newNotification(7, 11, 101, NotificationStatus.Succeeded);
            Notification otherUser = newNotification(8, 11, 102, NotificationStatus.Succeeded);
            Notification failed = newNotification(7, 11, 103, NotificationStatus.Failed);
            Notification dismissed = newNotification(7, 12, 104, NotificationStatus.Dismissed);
            foreach (var notification in new[] { older, newer, otherUser, failed, dismissed })
            {
                Assert.Equal(1, notifications.Create(notification));
            }

            // Only user 7's Succeeded notifications come back, newest first. The other user's, the
            // failed and the dismissed ones are left out.
            Assert.Equal(new[] { newer.NotificationId, older.NotificationId }, notifications.GetRecentActivityList(1, 10).Select(x => x.NotificationId));
            // Read as page 2 with one item per page, only the older notification is returned.
            Assert.Equal(new[] { older.NotificationId }, notifications.GetRecentActivityList(2, 1).Select(x => x.NotificationId));
            // The backup list covers every user in creation order. It includes the dismissed
            // notification but not the failed one.
            Notification[] backup = notifications.GetNotificationListForBackup(10, 0).ToArray();
            Assert.Equal(new[] { older.NotificationId, newer.NotificationId, otherUser.NotificationId, dismissed.NotificationId }, backup.Select(x => x.NotificationId));
            Assert.Equal("/P/doc-100.txt", backup[0].ActionDetails);
            // Three Succeeded notifications exist across both users.
            Assert.Equal(3, notifications.SuccessfulNotificationCount());

            // Deleting the backup rows returns 1. After the reload, both the backup list and the
            // success count are empty, and only the failed notification is left.
            Assert.Equal(1, notifications.RangeDelete(backup));
            _db.initializeDataCache();

            Assert.Empty(_db.NotificationRepository.GetNotificationListForBackup(10, 0));
            Assert.Equal(0, _db.NotificationRepository.SuccessfulNotificationCount());
            Assert.Equal(failed.NotificationId, _db.NotificationRepository.GetFailedNotificationListByContainer(11).Single().NotificationId);
        }

        [Fact]
        public void Notifications_RaiseTheTrayEvents_ShowingOnlyWhatTheUserSettingAsksFor()
        {
            _db.UserRepository.Create(new User { UserId = 7, UserName = "user7", Login = "user7", AppId = 1, IsActive = true });
            _db.UserSettingRepository.Create(new UserSetting { UserId = 7, LocalPath = "/sync", ExcludeList = string.Empty, OtherSettings = string.Empty, Notification = 2 }); // conflicts only
            var raised = new System.Collections.Generic.List<NotificationEventArgs>();
            // Both events feed one list so that their order can be checked.
            EventHandler onChange = (o, e) => raised.Add((NotificationEventArgs)e);
            EventManager.NotificationAdded += onChange;
            EventManager.NotificationDeleted += onChange;
            // The handlers are removed in finally because the events are static and would
            // otherwise keep collecting during later tests.
            try
            {
                Notification failed = newNotification(7, 11, 100, NotificationStatus.Failed);
                Notification conflict = newNotification(7, 11, 101, NotificationStatus.Conflicted);
                _db.NotificationRepository.Create(failed);
                _db.NotificationRepository.Create(conflict);
                _db.NotificationRepository.Delete(conflict.NotificationId, NotificationStatus.Conflicted, 11);
            }
            finally
            {
                EventManager.NotificationAdded -= onChange;
                EventManager.NotificationDeleted -= onChange;
            }

            // Only the conflict is shown, as the setting asks for conflicts. The failed
            // notification is raised but not shown, and so is the deletion, which is flagged as a
            // removal.
            Assert.Equal(new[] { false, true, false }, raised.Select(x => x.ShowNotification));
            Assert.Equal(new[] { (int)NotificationStatus.Failed, (int)NotificationStatus.Conflicted, (int)NotificationStatus.Conflicted }, raised.Select(x => x.NotificationType));
            Assert.Equal(new[] { false, false, true }, raised.Select(x => x.IsNotificationRemoved));
        }

        [Fact]
        public void Notifications_OfRemovedFoldersAndTheirFiles_AreDeleted()
        {
            createActiveUser(7);
            INotificationRepository notifications = _db.NotificationRepository;
            // A failed folder 20, a conflicted file inside folder 20 and a failed file inside
            // folder 22, all in container 11.
            notifications.Create(new Notification(new Job { ContainerId = 11, ItemType = (long)ItemType.Folder, ItemId = 20, UserId = 7, ChangeType = (long)ChangeType.Create }, (int)NotificationStatus.Failed, "denied"));
            notifications.Create(new Notification(new Job { ContainerId = 11, ItemType = (long)ItemType.File, ItemId = 30, ParentId = 20, UserId = 7, ChangeType = (long)ChangeType.Create }, (int)NotificationStatus.Conflicted, "changed"));
            notifications.Create(new Notification(new Job { ContainerId = 11, ItemType = (long)ItemType.File, ItemId = 31, ParentId = 22, UserId = 7, ChangeType = (long)ChangeType.Create }, (int)NotificationStatus.Failed, "denied"));

            // Removing folder 20's notifications also removes the file whose ParentId is 20. The
            // file under 22 stays, as the asserts after the reload show.
            notifications.DeleteNotificationsRelatedToFolderID(new[] { 20 }, 11);
            _db.initializeDataCache();

            Assert.Equal(0, _db.NotificationRepository.ConflictNotificationCount(11));
            Assert.Equal(31, _db.NotificationRepository.GetFailedNotificationList().Single().ItemId);
        }

        [Fact]
        public void ShellSync_FindsTheItemsBeingSyncedUnderAFolder()
        {
            ISyncRepository shellSync = _db.ShellSyncRepository;
            string folder = Path.Combine(Path.GetTempPath(), "Sync", "P");
            shellSync.Create(new Synced { JobId = 1, ContainerId = 11, Path = Path.Combine(folder, "a.txt"), SyncStatus = (long)ShellSyncStatus.Syncing });

            // The folder that holds the Syncing file reports a sync in progress.
            Assert.True(shellSync.IsSyncInProgressForPath(folder, false, ShellSyncStatus.None));
            // A sibling whose name only starts with the same text, P2, does not match.
            Assert.False(shellSync.IsSyncInProgressForPath(folder + "2", false, ShellSyncStatus.None));
            // Counts the one Syncing record under the folder.
            Assert.Equal(1, shellSync.GetCountOfMatchingRecords(folder, ShellSyncStatus.Syncing));
        }

        [Fact]
        public void DatabasePatch_FromTheUpgradePlan_IsAppliedOnce()
        {
            // The plan is written next to the test binaries, which is where
            // DatabasePatchIdentifier is expected to read it.
            string plan = Path.Combine(AppContext.BaseDirectory, "DatabaseUpgradePlan.xml");
            File.WriteAllText(plan,
                "<DatabaseUpgradePlan>" +
                "<Patch AppVersion=\"0.0.1.0\" DbName=\"" + Path.GetFileName(Metadata.SyncDatabasePath) + "\"><DML>ALTER TABLE users ADD COLUMN Old TEXT</DML></Patch>" +
                "<Patch AppVersion=\"99.1.0.0\" DbName=\"" + Path.GetFileName(Metadata.SyncDatabasePath) + "\">" +
                "<DML>ALTER TABLE folders ADD COLUMN Ext_Text_1 TEXT</DML>" +
                "<DML>INSERT INTO ApplicationSettings(Key,Value) VALUES('restrictedext','.exe')</DML>" +
                "</Patch></DatabaseUpgradePlan>");
            try
            {
                _db.ApplicationSettingsRepository.Add("DbVersion", "1.0.0.0");

                DatabasePatch[] patches = new DatabasePatchIdentifier().IdentifyApplicablePatch();
                Assert.Equal(new Version(99, 1, 0, 0), patches.Single().AppVersion);
                // Applying the patch adds a column, inserts a setting and raises DbVersion to the
                // patch's version.
                Assert.True(_db.UpgradeDatabase(patches));
                _db.initializeDataCache();

                Assert.Equal("99.1.0.0", _db.ApplicationSettingsRepository["DbVersion"]);
                Assert.Equal(".exe", _db.ApplicationSettingsRepository["restrictedext"]);
                Assert.Empty(new DatabasePatchIdentifier().IdentifyApplicablePatch());
            }
            finally
            {
                // Removes the plan so that later tests and runs do not pick it up.
                File.Delete(plan);
            }
        }

        #region helpers
        /// <summary>
        /// Creates an active user with a default setting row, for tests that act on the active
        /// user.
        /// </summary>
        private void createActiveUser(long userId)
        {
            _db.UserRepository.Create(new User { UserId = userId, UserName = "user" + userId, Login = "user" + userId, AppId = 1, IsActive = true });
            _db.UserSettingRepository.Create(new UserSetting { UserId = userId, LocalPath = "/sync", ExcludeList = string.Empty, OtherSettings = string.Empty });
        }

        /// <summary>
        /// Builds an unsaved file job for itemId under parent 20. Its ActionDetails path is checked
        /// after later reads.
        /// </summary>
        private static Job newJob(long containerId, long itemId, JobStatus status)
        {
            return new Job
            {
                ContainerId = containerId,
                ItemId = itemId,
                ParentId = 20,
                ItemType = (long)ItemType.File,
                ChangeType = (long)ChangeType.Create,
                ChangeDirection = (long)SyncDirection.Local,
                Status = (long)status,
                UserId = 7,
                ActionDetails = "/P/doc-" + itemId + ".txt"
            };
        }

        /// <summary>
        /// Wraps a Success job for the given user in a Notification carrying the given status and a
        /// fixed reason.
        /// </summary>
        private static Notification newNotification(long userId, long containerId, long itemId, NotificationStatus status)
        {
            Job job = newJob(containerId, itemId, JobStatus.Success);
            job.UserId = userId;
            return new Notification(job, (int)status, "reason");
        }
        #endregion
    }
}
