using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Common.SharedMemory;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.JobExecutors;
using Xunit;

namespace Dalnotix.Synchronization.Tests
{
    /// <summary>
    /// The outcome of the jobs as the client shows it, through what its commands call: conflicts and their resolution
    /// (ConflictResolutionHelper), failures with retry and ignore, and the recent activity (NotificationHelper).
    /// Same start and clean-up as <see cref="FrameworkTests"/>.
    /// </summary>
    [Collection("JaldeRio service")]
    public class FrameworkNotificationTests : IDisposable
    {
        // Seeded data (stubs/JaldeRioServer/seed.json).
        private const int Tower = 501, Specs = 1003;

        private readonly JaldeRioServerFixture _server;
        private readonly string _syncRoot = Path.Combine(Path.GetTempPath(), "notify-sync-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One client serves every call made as the other machine, and Dispose releases it.
        /// </summary>
        private readonly HttpClient _http = new HttpClient();

        public FrameworkNotificationTests(JaldeRioServerFixture server)
        {
            _server = server;
            FrameworkTests.startFramework();
        }

        public void Dispose()
        {
            // The framework is signed out before the client is disposed and the sync root deleted.
            SyncFrameworkInitializer.Logout(true);
            _http.Dispose();
            if (Directory.Exists(_syncRoot))
            {
                Directory.Delete(_syncRoot, true);
            }
        }

        /// <summary>
        /// Signs the user in with the sync folder set and the project Harbour Tower selected (as the client's commands do).
        /// </summary>
        private void syncTowerAs(string email, string password)
        {
            FrameworkTests.selectWhole(FrameworkTests.signInWithTower(email, password, _syncRoot));
        }

        private string specsPath(string name)
        {
            return Path.Combine(_syncRoot, "Harbour Tower", "Specs", name);
        }

        // ---- another client of the service (ann on another machine), through the service's own API

        private string signInElsewhere()
        {
            // This is a separate sign-in straight against the service's API. Changes made with
            // this token come from a session that is not the framework's.
            string signIn = _http.PostAsync(_server.BaseUrl + "/api/User/Login",
                new StringContent("{\"Email\":\"ann@acme.test\",\"Password\":\"ann-pass-1\"}", Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            // The token goes in the TokenKey header of the calls below.
            return (string)JsonNode.Parse(signIn)["TokenKey"];
        }

        /// <summary>
        /// Puts the bytes of a file in the service's storage; <see cref="publish"/> makes them a revision.
        /// </summary>
        private string store(string content)
        {
            string key = Guid.NewGuid().ToString("N");
            // The service answers with a URL, and the bytes are sent to it with PUT.
            string url = _http.PostAsync(_server.BaseUrl + "/chunk/presign", new StringContent("bucketName=acme-files&fileName=" + key + "&urlType=PUT")).Result.Content.ReadAsStringAsync().Result;
            Assert.True(_http.PutAsync(url, new StringContent(content)).Result.IsSuccessStatusCode);
            // The returned bucket/key pair is what publish passes as S3FileName.
            return "acme-files/" + key;
        }

        /// <summary>
        /// Uploads stored bytes as the file name in Specs (a new document, else a new revision); returns the document id.
        /// </summary>
        private int publish(string token, string name, string key)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, _server.BaseUrl + "/api/ProjectDocument/UpdateDatabaseUnpublishedUpload");
            request.Headers.Add("TokenKey", token);
            request.Content = new StringContent(new JsonObject { ["projectId"] = Tower, ["folderId"] = Specs, ["fileName"] = name, ["S3FileName"] = key }.ToJsonString(),
                Encoding.UTF8, "application/json");
            HttpResponseMessage response = _http.SendAsync(request).Result;
            Assert.True(response.IsSuccessStatusCode);
            // A name already in Specs gives a new revision of the same document, so the returned
            // id stays the same.
            return (int)JsonNode.Parse(response.Content.ReadAsStringAsync().Result)["projectDocumentId"];
        }

        /// <summary>
        /// The content of the latest revision of a document on the server.
        /// </summary>
        private string serverContent(string token, int documentId)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, _server.BaseUrl + "/api/ProjectDocument?pinProjectId=" + Tower + "&projectDocumentId=" + documentId);
            request.Headers.Add("TokenKey", token);
            HttpResponseMessage response = _http.SendAsync(request).Result;
            // The service gives the content's address in the Location header, and a second GET
            // reads it.
            return _http.GetStringAsync(response.Headers.Location.ToString()).Result;
        }

        private static bool hasContent(string path, string content)
        {
            try
            {
                return File.Exists(path) && File.ReadAllText(path) == content;
            }
            catch (IOException)
            {
                // The sync may still be writing the file; the caller's wait simply tries again.
                return false; // being written
            }
        }

        /// <summary>
        /// ann syncs Harbour Tower with new files (content "first") put in Specs by the other client.
        /// </summary>
        private Dictionary<int, string> syncTowerWithNewFiles(string token, params string[] names)
        {
            // Files are published before sign-in so they arrive with the first sync. They are
            // keyed by the document id the service returns.
            Dictionary<int, string> files = names.Select(x => FrameworkTests.unique(x) + ".txt").ToDictionary(x => publish(token, x, store("first")));
            syncTowerAs("ann@acme.test", "ann-pass-1");
            FrameworkTests.waitUntil(() => files.Values.All(x => hasContent(specsPath(x), "first")), "the files to download");
            return files;
        }

        /// <summary>
        /// Changes the files here; the other client revises each on the server while the upload of the local change is
        /// queued, before it runs. Returns the upload jobs by document id.
        /// </summary>
        private Dictionary<long, long> changeHereAndOnServer(string token, Dictionary<int, string> files)
        {
            // The server revisions are stored up front, so the handler only has to publish them.
            var revisions = files.Keys.ToDictionary(x => (long)x, x => store("server version"));
            var uploadJobs = new Dictionary<long, long>();
            // This runs when the framework queues a job. Publishing from here places the server
            // revision after the upload is queued and before it runs, which is what makes the
            // conflict.
            EventHandler onJobAdded = (sender, e) =>
            {
                Job job = ((QueueItemEventArgs)e).Job;
                // The lock guards the map between this handler and the test thread that polls its
                // count.
                lock (uploadJobs)
                {
                    // Only the first upload job of each document publishes. A later job for the
                    // same file does not revise the server again.
                    if (job.ChangeDirection == (long)ChangeDirection.Upload && revisions.ContainsKey(job.ItemId) && !uploadJobs.ContainsKey(job.ItemId))
                    {
                        uploadJobs[job.ItemId] = job.JobId;
                        publish(token, files[(int)job.ItemId], revisions[job.ItemId]);
                    }
                }
            };
            EventManager.JobAdded += onJobAdded;
            try
            {
                Thread.Sleep(1500); // a file counts as changed here when written more than a second after its download
                foreach (string name in files.Values)
                {
                    File.WriteAllText(specsPath(name), "local version");
                }
                FrameworkTests.waitUntil(() => { lock (uploadJobs) { return uploadJobs.Count == files.Count; } }, "the uploads of the local changes");
            }
            finally
            {
                // The event is static, so the handler is removed even on failure. Otherwise it
                // would keep publishing during later tests.
                EventManager.JobAdded -= onJobAdded;
            }
            return uploadJobs;
        }

        [Fact]
        public void FileChangedHereAndOnTheServer_IsAConflict_ResolvedByKeepingTheLocalOrTheServerVersion()
        {
            string token = signInElsewhere();
            Dictionary<int, string> files = syncTowerWithNewFiles(token, "keep local", "keep server");
            // The two keys are two different documents: one is resolved each way.
            int keepLocal = files.Keys.First(), keepServer = files.Keys.Last();
            Dictionary<long, long> uploadJobs = changeHereAndOnServer(token, files);
            NotificationHelper notifications = new NotificationHelper();
            // resolved at once, before the change feed brings the server version over the local one (no conflict then)
            for (DateTime end = DateTime.UtcNow.AddSeconds(90); notifications.GetConflictNotificationCount(Tower) < 2; Thread.Sleep(10))
            {
                // Polling every 10 ms finds the conflicts as soon as they appear. The 90 s bound
                // fails the test instead of hanging.
                Assert.True(DateTime.UtcNow < end, "Timed out waiting for the two conflicts");
            }

            // as the tray's ConflictManagementCommand does
            ConflictResolutionHelper resolution = new ConflictResolutionHelper();
            // Conflicts are resolved by the upload job ids recorded when the jobs were queued.
            Assert.True(resolution.UploadLocalVersionByJobId(uploadJobs[keepLocal]));
            Assert.True(resolution.DownloadServerVersionByJobId(uploadJobs[keepServer]));
            // Both resolutions clear the conflicts at once, before the transfers they start have
            // finished.
            Assert.Equal(0, notifications.GetConflictNotificationCount());
            FrameworkTests.waitUntil(() => serverContent(token, keepLocal) == "local version", "the local version to replace the server's");
            FrameworkTests.waitUntil(() => hasContent(specsPath(files[keepServer]), "server version"), "the server version to replace the local one");
            Assert.False(File.Exists(specsPath("Copy of " + files[keepServer]))); // the local version is given up, not kept (and uploaded) as a copy
        }

        [Fact]
        public void FileChangedHereAndOnTheServer_WithTheSettingKeepMyVersion_ReplacesTheServersWithoutAConflict()
        {
            string token = signInElsewhere();
            Dictionary<int, string> files = syncTowerWithNewFiles(token, "mine");
            Assert.True(new UserSettingHelper().ChangeConflict((long)ConflictSettings.ReplaceWithLocalVersion)); // as ApplyNotificationSettingsCommand does
            // With a conflict setting in force, the same race must be settled without any conflict
            // entry.
            changeHereAndOnServer(token, files);

            FrameworkTests.waitUntil(() => serverContent(token, files.Keys.Single()) == "local version", "the local version to replace the server's");
            Assert.Equal(0, new NotificationHelper().GetConflictNotificationCount());
        }

        [Fact]
        public void FileChangedHereAndOnTheServer_WithTheSettingKeepTheServerVersion_TakesTheServersWithoutAConflict()
        {
            string token = signInElsewhere();
            Dictionary<int, string> files = syncTowerWithNewFiles(token, "theirs");
            Assert.True(new UserSettingHelper().ChangeConflict((long)ConflictSettings.ReplaceWithServerVersion));
            changeHereAndOnServer(token, files);

            string theirs = files.Values.Single();
            FrameworkTests.waitUntil(() => hasContent(specsPath(theirs), "server version"), "the server version to replace the local one");
            Assert.Equal(0, new NotificationHelper().GetConflictNotificationCount());
            Assert.False(File.Exists(specsPath("Copy of " + theirs))); // nor kept (and uploaded) as a copy
        }

        [Fact]
        public void UploadOfAReadOnlyUser_FailsAndIsListed_RetriedItFailsAgain_IgnoredItGoes()
        {
            // Uploads from this user are to be refused by the service, which gives a failed job.
            syncTowerAs("cid@acme.test", "cid-pass-1");
            FrameworkTests.waitUntil(() => Directory.Exists(Path.Combine(_syncRoot, "Harbour Tower", "Specs")), "the project's folders");

            string report = specsPath(FrameworkTests.unique("report") + ".txt");
            File.WriteAllText(report, "Not to be uploaded.");
            NotificationHelper notifications = new NotificationHelper();
            NotificationProxy failure = null;
            // The failure is kept from inside the wait, so the same entry is the one retried
            // below.
            FrameworkTests.waitUntil(() => (failure = notifications.GetAllFailedNotifications().FirstOrDefault(n => notifications.GetItemFullPath(n) == report)) != null,
                "the failed upload to be listed");

            Assert.True(notifications.RetryNotification(failure));
            // A retry makes a new failed entry. Comparing ids tells the new failure from the first
            // one.
            FrameworkTests.waitUntil(() => notifications.GetAllFailedNotifications().Any(n => n.NotificationId != failure.NotificationId && notifications.GetItemFullPath(n) == report),
                "the retried upload to fail again");

            notifications.IgnoreAllNotifications(Tower);
            // Ignoring every failure of the project leaves no failed entries.
            Assert.Equal(0, notifications.GetFailedNotificationCount());
        }

        [Fact]
        public void FolderWithADownloadHeldInAPausedProject_ShowsSyncing_UntilItIsDone()
        {
            string token = signInElsewhere();
            syncTowerWithNewFiles(token, "first");
            IProjectQueueManager queue = WorkerQueueManager.Instance.QueueManager;
            // The project is paused before the publish, so the download is queued but held.
            queue.Pause(Tower); // ChangeSyncStatusCommand
            string held = FrameworkTests.unique("held") + ".txt";
            int heldId = publish(token, held, store("held back"));
            // The held job must exist before the overlay is asked, or the folder would simply show
            // synced.
            FrameworkTests.waitUntil(() => SyncFrameworkInitializer.DbHelper.JobRepository.GetJobsByContainerId(Tower).Any(j => j.ItemId == heldId), "the download to be queued");

            // as the icon overlay asks (IconOverlayCacheServer)
            SyncStatusHelper overlay = new SyncStatusHelper(() => SyncFrameworkInitializer.DbHelper);
            // This asks about the Specs folder itself. A held download inside it must make the
            // folder show syncing.
            FrameworkTests.waitUntil(() => overlay.GetStatus(specsPath(string.Empty).TrimEnd(Path.DirectorySeparatorChar), true) == IconOvlStatus.Syncing, "the folder to show syncing");
            queue.Resume(Tower);
            FrameworkTests.waitUntil(() => hasContent(specsPath(held), "held back"), "the held download");
            // After the resume, the downloaded file itself must reach the synced state.
            FrameworkTests.waitUntil(() => overlay.GetStatus(specsPath(held), false) == IconOvlStatus.Synced, "the file to show synced");
        }

        [Fact]
        public void DownloadedFile_IsListedInTheRecentActivity()
        {
            syncTowerAs("ann@acme.test", "ann-pass-1");
            string sitePlan = Path.Combine(_syncRoot, "Harbour Tower", "Drawings", "site plan.txt");
            FrameworkTests.waitUntil(() => File.Exists(sitePlan), "the project's file to download");

            NotificationHelper notifications = new NotificationHelper();
            FrameworkTests.waitUntil(() => notifications.GetRecentActivityList(1, 20).Any(a => notifications.GetItemFullPath(a) == sitePlan), "the download in the recent activity");
        }
    }
}
