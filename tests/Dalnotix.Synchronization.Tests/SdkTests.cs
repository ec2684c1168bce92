/*
 * Starts the test service in-process and calls the client SDK directly against it. The fixture
 * binds the service to a free loopback port, writes that address into the app settings and
 * initializes the Authenticator. Every class in the collection, the framework tests included,
 * therefore talks to the same running server and seeded data. The SDK tests sign in through the
 * static Authenticator and then cover PIN checks, listings, folder create and rename, a two-chunk
 * upload and download, and change sets read while linked. Because the session is static, the
 * collection runs without parallelism.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JaldeRio.WebApi.sdk;
using JaldeRio.WebApi.sdk.Entities;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Dalnotix.Synchronization.Tests
{
    /// <summary>
    /// The JaldeRio service stand-in (stubs/JaldeRioServer) started in-process on a free loopback port; the SDK
    /// finds it through the appSettings CollaborateServer / CollaborateServer.{key} / BigDataChangesetGetUrl.
    /// </summary>
    public sealed class JaldeRioServerFixture : IDisposable
    {
        /// <summary>
        /// Written as the server-selection setting and as the suffix of the setting that holds the
        /// base URL, and passed to Authenticator.Initialize.
        /// </summary>
        public const string ServerKey = "test";

        private readonly WebApplication _app;

        public JaldeRioServerFixture()
        {
            // Port 0 lets the operating system pick a free port, so runs don't clash with other
            // listeners.
            _app = JaldeRioServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            _app.StartAsync().Wait();
            // Read after StartAsync, once the bound address carries the real port instead of 0.
            BaseUrl = _app.Urls.First();

            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            setAppSetting(config, "CollaborateServer", ServerKey);
            setAppSetting(config, "CollaborateServer." + ServerKey, BaseUrl);
            setAppSetting(config, "BigDataChangesetGetUrl", BaseUrl + "/bigdata");
            // Saved and refreshed before Initialize, so the SDK reads the new address.
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
            Authenticator.Initialize(ServerKey, 5, false, ".SKYSITE", false);
        }

        public string BaseUrl { get; private set; }

        public void Dispose()
        {
            // An ICollectionFixture is disposed once, after every test of the collection has run.
            _app.StopAsync().Wait();
        }

        /// <summary>
        /// Remove before Add so a rerun replaces the value left in the saved config file.
        /// </summary>
        private static void setAppSetting(Configuration config, string key, string value)
        {
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, value);
        }
    }

    /// <summary>
    /// The Authenticator keeps the session in static members: the tests that sign in run one after another.
    /// </summary>
    [CollectionDefinition("JaldeRio service", DisableParallelization = true)]
    public class JaldeRioServiceCollection : ICollectionFixture<JaldeRioServerFixture>
    {
    }

    /// <summary>
    /// Same collection as the framework tests, so the two classes share the fixture and never run
    /// at the same time.
    /// </summary>
    [Collection("JaldeRio service")]
    public class SdkTests
    {
        // Seeded data (stubs/JaldeRioServer/seed.json).
        private const int Tower = 501, Drawings = 1001, Specs = 1003;

        /// <summary>
        /// A new client for each test, since xUnit constructs the class per test.
        /// </summary>
        private readonly JaldeRioApi _api = new JaldeRioApi(string.Empty);

        private static void signIn(string email, string password)
        {
            // Fails the test unless the service accepts the credentials.
            LoginUserResponse response = Authenticator.LoginUser(email, password, true, false);
            Assert.Equal(ResponseStatus.Successful, response.Status);
        }

        [Fact]
        public void SignIn_AcceptsOnlyTheSeededPassword()
        {
            LoginUserResponse wrong = Authenticator.LoginUser("ann@acme.test", "not-her-password", true, false);
            Assert.Equal(ResponseStatus.Failed, wrong.Status);
            Assert.Equal(HttpStatusCode.Unauthorized, wrong.HttpStatusCode);
            // A range, not an exact count: it passes whatever earlier failed attempts on this
            // shared account have used, as long as some remain.
            Assert.InRange(wrong.RemainingLoginAttemptCount, 1, 4);

            LoginUserResponse right = Authenticator.LoginUser("ann@acme.test", "ann-pass-1", true, false);
            Assert.Equal(ResponseStatus.Successful, right.Status);
            // This user's AuthSecurityMode is 0, unlike the PIN user's 2 in the next test.
            Assert.Equal(0, right.AuthSecurityMode);
            Assert.Equal(101, Authenticator.CurrentUser.PWUserID);
        }

        [Fact]
        public void SignIn_WithPin_OpensTheSessionOnlyAfterTheRightPin()
        {
            LoginUserResponse login = Authenticator.LoginUser("bob@acme.test", "bob-pass-1", true, false);
            Assert.Equal(ResponseStatus.Successful, login.Status);
            Assert.Equal(2, login.AuthSecurityMode);
            // Login succeeded, yet listing projects fails until the PIN is validated.
            Assert.Equal(ResponseStatus.Failed, _api.GetProjectList(1, 10, false, false).Status);

            LoginUserResponse wrongPin = Authenticator.ValidatePIN("1111", 1);
            Assert.Equal(ResponseStatus.Failed, wrongPin.Status);
            // A wrong PIN fails but still leaves attempts.
            Assert.True(wrongPin.RemainingPINAttemptCount > 0);

            Assert.Equal(ResponseStatus.Successful, Authenticator.ValidatePIN("4321", 1).Status);
            Assert.Equal(ResponseStatus.Successful, _api.GetProjectList(1, 10, false, false).Status);
        }

        [Fact]
        public void Listing_ShowsTheSeededProjectsFoldersAndItems()
        {
            signIn("ann@acme.test", "ann-pass-1");

            GetProjectListResponse projects = _api.GetProjectList(1, 10, false, false, null, true);
            ProjectInfo tower = Assert.Single(projects.Projects);
            // The tuple comparison checks the name and the owner's ID together; 101 matches the
            // user ID seen in the sign-in test.
            Assert.Equal(("Harbour Tower", 101), (tower.ProjectName, tower.ProjectOwner.PWUserID));

            GetFolderListResponse roots = _api.GetFolderList(Tower, null, 1, 10);
            Assert.Contains(roots.folders, f => f.FolderName == "Drawings" && f.ProjectFolderID == Drawings);
            Assert.Contains(roots.folders, f => f.FolderName == "Specs" && f.ProjectFolderID == Specs);

            // Item names and paths come URL-encoded and are decoded by the SDK.
            GetProjectItemsResponse items = _api.GetProjectItems(Tower, Drawings, 1, 10);
            Assert.Contains(items.Folders, f => f.FolderName == "Structural" && f.PathName == "Drawings >> Structural");
            Assert.Contains(items.Documents, d => d.DocumentName == "site plan.txt" && d.ProjectFolderID == Drawings);
            // Listing the project root with folder 0 doesn't include the sub folder, so items are
            // returned per folder.
            Assert.DoesNotContain(_api.GetProjectItems(Tower, 0, 1, 10).Folders, f => f.FolderName == "Structural");
        }

        [Fact]
        public void Folders_AreCreatedAndRenamed_AndAClashingNameIsRefused()
        {
            signIn("ann@acme.test", "ann-pass-1");

            int folderId = _api.CreateFolder(Specs, "Reports", Tower).FolderID;
            Assert.True(folderId > 0);
            Assert.Equal(ResponseStatus.Successful, _api.RenameFolder(Tower, folderId, Specs, "Reports 2024").Status);
            Assert.Equal("Reports 2024", _api.GetFolderDetails(Tower, folderId).Folder.FolderName);

            Assert.True(_api.CreateFolder(Specs, "Archive", Tower).FolderID > 0);
            // The new name differs from the existing folder only by letter case, and it is still
            // refused.
            RenameFolderResponse clash = _api.RenameFolder(Tower, folderId, Specs, "archive");
            Assert.Equal(ResponseStatus.Failed, clash.Status);
            Assert.Contains("Already exists", clash.Error.Message);
        }

        [Fact]
        public void Upload_ThenDownload_GivesBackTheSameBytes()
        {
            signIn("ann@acme.test", "ann-pass-1");
            SharedAppSettings config = _api.GetFileChunkServiceConfigs();
            int accountId = _api.GetAccountIdForUser();
            AccountBucketMap bucket = _api.GetS3InfoForAccount(accountId);
            // Both endpoints are the chunk service's base address plus a command taken from the
            // shared settings.
            JaldeRioWebUploadAPI uploader = new JaldeRioWebUploadAPI(
                config.FileChunkServiceEndpoint + config.FileChunkServiceGetChunkInfoCmd,
                config.FileChunkServiceEndpoint + config.PreSignedURLGenerationCmd);
            TaskCompletionSource<FileCompletedEventArgs> done = new TaskCompletionSource<FileCompletedEventArgs>();
            // Whichever event fires first settles the task; the TrySet calls ignore any event
            // after it.
            uploader.FileCompleted += (o, e) => done.TrySetResult((FileCompletedEventArgs)e);
            uploader.FileError += (o, e) => done.TrySetException(new Exception(((FileErrorEventArgs)e).Error));

            // Two chunks: 4 MiB and the rest.
            byte[] bytes = new byte[4 * 1024 * 1024 + 1000];
            // The fixed seed 7 gives the same bytes on every run.
            new Random(7).NextBytes(bytes);
            string path = Path.Combine(Path.GetTempPath(), "sdk-upload-" + Guid.NewGuid().ToString("N") + ".bin");
            File.WriteAllBytes(path, bytes);
            try
            {
                // 101 is the signed-in user's ID; the document ID only arrives later through
                // FileCompleted.
                Assert.NotNull(uploader.uploadFile(Tower.ToString(), 101, Specs, path, accountId.ToString(), 0, bucket.BucketName, string.Empty));
                // The upload completes asynchronously, so the test waits up to 60 seconds for the
                // event.
                Assert.True(done.Task.Wait(TimeSpan.FromSeconds(60)), "upload did not finish");

                string url = _api.GetDownloadURL(Tower, (int)done.Task.Result.DocumentId).DownloadURL;
                _api.DownloadFile(url, path + ".back");
                // Compares all 4,195,304 bytes (4 × 1,048,576 + 1,000) of the download with the
                // original.
                Assert.Equal(bytes, File.ReadAllBytes(path + ".back"));
            }
            finally
            {
                // Runs even when an assert fails; File.Delete does not throw when the file is
                // absent.
                File.Delete(path);
                File.Delete(path + ".back");
            }
        }

        [Fact]
        public void ChangeSet_ShowsAChangeMadeOnTheServer_WhileLinked()
        {
            signIn("ann@acme.test", "ann-pass-1");
            DalnotixSyncApi sync = new DalnotixSyncApi(string.Empty, string.Empty);
            // The change-set requests below report IsLinked only while the client is linked.
            Assert.True(sync.Link("1.0.0.0", Environment.OSVersion.ToString()));

            // activeDb 1: the service's change set; 2: the big-data feed.
            string[] contexts = new[] { 1, 2 }.Select(db => sync.GetChangeSet(new[] { Tower }, null, string.Empty, 128, db).ChangeContext).ToArray();
            // Created after both contexts were taken, so it is the only change either feed should
            // return.
            int folderId = _api.CreateFolder(Specs, "Site photos", Tower).FolderID;

            foreach (int db in new[] { 1, 2 })
            {
                // contexts[db - 1] pairs db 1 with index 0 and db 2 with index 1.
                GetChangeSetResponse changes = sync.GetChangeSet(new[] { Tower }, null, contexts[db - 1], 128, db);
                Assert.True(changes.IsLinked);
                ChangeItem change = Assert.Single(changes.ChangeSet);
                // The parent is the project and the item is the new folder; the item type must be
                // 2 and the activity 1.
                Assert.Equal((Tower, folderId, 2, 1), (change.ParentID, change.ItemId, change.ItemType, change.ActivityType));
            }

            Assert.True(sync.UnLink());
            // After UnLink the same request, sent with the first context, reports the client as
            // not linked.
            Assert.False(sync.GetChangeSet(new[] { Tower }, null, contexts[0], 128, 1).IsLinked);
        }
    }
}
