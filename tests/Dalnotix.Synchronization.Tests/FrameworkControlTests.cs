/*
 * End-to-end tests that drive the sync framework against the JaldeRio server fixture the way the
 * client's commands do, then wait for the effect on disk or on the server. Each constructor starts
 * the framework, and most tests sign in with FrameworkTests.signInWithTower and then select
 * folders or the whole project. Because the framework works in the background, effects are awaited
 * with FrameworkTests.waitUntil. Wherever something must not happen, a fixed sleep comes before
 * the assert. Dispose signs out and deletes the temporary sync and move-target folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.JobExecutors;
using Xunit;

namespace Dalnotix.Synchronization.Tests
{
    /// <summary>
    /// The client's controls over the sync framework (006), through what its commands call: PIN sign-in and sign-out,
    /// a project synced with one folder only, pause / resume and stop of a project, moving the sync folder and the
    /// download-only direction. Same start and clean-up as <see cref="FrameworkTests"/>.
    /// </summary>
    [Collection("JaldeRio service")]
    public class FrameworkControlTests : IDisposable
    {
        // Seeded data (stubs/JaldeRioServer/seed.json).
        private const int Tower = 501, Drawings = 1001, Specs = 1003;

        /// <summary>
        /// Gives access to the server's BaseUrl for creating folders on it during a test.
        /// </summary>
        private readonly JaldeRioServerFixture _server;
        /// <summary>
        /// Each test instance gets fresh folders, which Dispose deletes if they were created.
        /// </summary>
        private readonly string _syncRoot = Path.Combine(Path.GetTempPath(), "control-sync-" + Guid.NewGuid().ToString("N"));
        private readonly string _movedTo = Path.Combine(Path.GetTempPath(), "control-moved-" + Guid.NewGuid().ToString("N"));

        public FrameworkControlTests(JaldeRioServerFixture server)
        {
            _server = server;
            FrameworkTests.startFramework();
        }

        public void Dispose()
        {
            SyncFrameworkInitializer.Logout(true);
            foreach (string folder in new[] { _syncRoot, _movedTo })
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void PinUser_IsAskedForThePin_AWrongPinIsRefused_TheRightOneSignsIn()
        {
            // For this user, a correct password gives UnAuthorized, which means the PIN step is
            // still due.
            Assert.Equal(LoginState.UnAuthorized, SyncFrameworkInitializer.Login("bob@acme.test", "bob-pass-1", true));
            // A wrong PIN fails and leaves a reason starting with "Invalid PIN". The right PIN
            // still succeeds afterwards, so one failure does not end the attempt.
            Assert.Equal(LoginState.Failed, SyncFrameworkInitializer.VerifyPIN("1234"));
            Assert.StartsWith("Invalid PIN", SyncFrameworkInitializer.Framework.AuthenticationFailureReason);
            Assert.Equal(LoginState.FullyAuthenticated, SyncFrameworkInitializer.VerifyPIN("4321"));
        }

        [Fact]
        public void ProjectWithOneFolder_DownloadsOnlyThatFolder_HoldsServerChangesWhilePaused_AndLeavesTheListWhenStopped()
        {
            SyncContainer tower = FrameworkTests.signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot);
            // ContainerCompareCommand: the project partly selected, Drawings ticked, Specs unticked.
            FolderTree drawings = new FolderTree { ContainerID = Tower, SelectedFolder = new List<FolderInfo> {
                new FolderInfo(Drawings, "Drawings", 0, 1, 1, Tower, tower.ContainerType, true, (int)SelectionState.Full) } };
            FolderInfo specs = new FolderInfo(Specs, "Specs", 0, 0, 0, Tower, tower.ContainerType, false, (int)SelectionState.None);
            ContainerHelper containers = new ContainerHelper();
            // Tower goes in with Drawings as the selected folder and Specs as the unselected one.
            // The remaining arrays and lists are empty.
            containers.ProcessSelectiveChanges(new SyncContainer[0], new SyncContainer[0], new[] { tower }, new[] { drawings }, new[] { specs },
                new List<int>(), new List<int>());

            string towerPath = Path.Combine(_syncRoot, "Harbour Tower");
            IProjectQueueManager queue = WorkerQueueManager.Instance.QueueManager;
            FrameworkTests.waitUntil(() => File.Exists(Path.Combine(towerPath, "Drawings", "site plan.txt")), "the selected folder's file to download");
            // Specs is checked only after the project's jobs have finished, so its absence is not
            // just a delay.
            FrameworkTests.waitUntil(() => queue.GetProjectSyncStatus(Tower) == 3, "the project's jobs to complete");
            Assert.False(Directory.Exists(Path.Combine(towerPath, "Specs")));

            // ChangeSyncStatusCommand
            queue.Pause(Tower);
            Assert.True(queue.IsProjectPaused(Tower));
            string review = FrameworkTests.unique("Review");
            FrameworkTests.createFolderOnServer(_server.BaseUrl, Drawings, review);
            // Waits until the server's change is queued as a job for Tower, which shows it was
            // seen while paused.
            FrameworkTests.waitUntil(() => SyncFrameworkInitializer.DbHelper.JobRepository.GetJobsByContainerId(Tower).Any(), "the server's change to be queued");
            // Gives the workers time to act, so the folder's absence shows that the pause held the
            // job back.
            Thread.Sleep(2000);
            Assert.False(Directory.Exists(Path.Combine(towerPath, "Drawings", review)));
            // Resuming releases the held job, and the folder then arrives.
            queue.Resume(Tower);
            Assert.False(queue.IsProjectPaused(Tower));
            FrameworkTests.waitUntil(() => Directory.Exists(Path.Combine(towerPath, "Drawings", review)), "the held change to reach the sync folder");

            // StopSyncCommand
            Assert.True(containers.RemoveSyncContainer(Tower));
            // Stopping removes Tower from the listed containers and deletes its local folder.
            Assert.DoesNotContain(new SyncContainerHelper().GetContainers(1, null), c => c.ContainerId == Tower);
            Assert.False(Directory.Exists(towerPath));
        }

        [Fact]
        public void UntickedFolder_IsMovedAsideLocally_AndNotUploadedAgain()
        {
            // Gamma is made on the server before sign-in, so the first sync downloads it.
            string gamma = FrameworkTests.unique("Gamma");
            FrameworkTests.createFolderOnServer(_server.BaseUrl, 0, gamma);
            SyncContainer tower = FrameworkTests.signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot);
            FrameworkTests.selectWhole(tower);
            string towerPath = Path.Combine(_syncRoot, "Harbour Tower");
            // Also waits for all containers to be synced, so the upload below starts from a
            // settled project.
            FrameworkTests.waitUntil(() => Directory.Exists(Path.Combine(towerPath, gamma)) && new ContainerHelper().AreAllContainersSynced(), "the project to be synced");
            File.WriteAllText(Path.Combine(towerPath, gamma, "plan.txt"), "Kept on this computer.");
            // Queried again on each call, so the asserts at the end see the server's current root
            // folders.
            Func<IEnumerable<string>> rootFolders = () => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, 0, 1, 100).Folders.Select(f => f.FolderName);
            int gammaId = SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, 0, 1, 100).Folders.Single(f => f.FolderName == gamma).ContainerFolderID;
            // Waits for plan.txt to reach the server, so Gamma holds uploaded content when it is
            // unticked.
            FrameworkTests.waitUntil(() => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, gammaId, 1, 100).Documents.Any(d => d.DocumentName == "plan.txt"), "the file to upload");

            // ContainerCompareCommand: Gamma unticked, the other folders ticked
            FolderTree ticked = new FolderTree { ContainerID = Tower, SelectedFolder = new List<FolderInfo> {
                new FolderInfo(Drawings, "Drawings", 0, 1, 1, Tower, tower.ContainerType, true, (int)SelectionState.Full),
                new FolderInfo(Specs, "Specs", 0, 0, 0, Tower, tower.ContainerType, true, (int)SelectionState.Full) } };
            new ContainerHelper().ProcessSelectiveChanges(new SyncContainer[0], new SyncContainer[0], new[] { tower }, new[] { ticked },
                new[] { new FolderInfo(gammaId, gamma, 0, 0, 1, Tower, tower.ContainerType, false, (int)SelectionState.None) }, new List<int>(), new List<int>());
            // The unticked folder is not deleted locally but renamed with an ".unsynced" suffix.
            FrameworkTests.waitUntil(() => Directory.Exists(Path.Combine(towerPath, gamma + ".unsynced")), "the unticked folder to be moved aside");

            // a later local change: the whole project is compared again
            string notes = FrameworkTests.unique("notes") + ".txt";
            // A new local file makes the framework compare the whole project again.
            File.WriteAllText(Path.Combine(towerPath, "Specs", notes), "Minutes of the site meeting.");
            FrameworkTests.waitUntil(() => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, Specs, 1, 100).Documents.Any(d => d.DocumentName == notes)
                && new ContainerHelper().AreAllContainersSynced(), "the local file to upload");
            // The renamed folder must not be uploaded as a new folder, and Gamma itself stays on
            // the server.
            Assert.DoesNotContain(rootFolders(), f => f.StartsWith(gamma + ".unsynced"));
            Assert.Contains(gamma, rootFolders());
        }

        [Fact]
        public void MovedSyncFolder_KeepsTheFilesAndSyncing_DownloadOnlyHoldsBackANewLocalFileUntilBothDirections()
        {
            SyncContainer tower = FrameworkTests.signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot);
            FrameworkTests.selectWhole(tower);
            FrameworkTests.waitUntil(() => File.Exists(Path.Combine(_syncRoot, "Harbour Tower", "Drawings", "site plan.txt")), "the project's file to download");

            // MoveLocalPathCommand
            FrameworkTests.waitUntil(() => new ContainerHelper().AreAllContainersSynced(), "the project to be synced");
            Directory.CreateDirectory(_movedTo);
            UserSettingHelper settings = new UserSettingHelper();
            string newRoot;
            // Moves the sync root into _movedTo under a Dalnotix folder, and returns the new root
            // in newRoot.
            Assert.Equal(SyncRootSettingStatus.Success, settings.ChangeLocalFolder(_movedTo, "Dalnotix", out newRoot));
            Assert.Equal(Path.Combine(_movedTo, "Dalnotix"), newRoot);
            string towerPath = Path.Combine(newRoot, "Harbour Tower");
            // Moving again to the same target is not a success.
            Assert.NotEqual(SyncRootSettingStatus.Success, settings.ChangeLocalFolder(_movedTo, "Dalnotix", out string sameRoot));
            // The downloaded file keeps its content after the move.
            Assert.Equal("Site plan, revision A.", File.ReadAllText(Path.Combine(towerPath, "Drawings", "site plan.txt")));

            // DownloadSettingsDownloadOnlyCommand + ApplyNotificationSettingsCommand
            Assert.True(settings.ChangeDownloadSetting((long)DownloadSetting.DownloadOnly));
            string notes = FrameworkTests.unique("notes") + ".txt";
            File.WriteAllText(Path.Combine(towerPath, "Specs", notes), "Kept on this computer.");
            string minutes = FrameworkTests.unique("Minutes");
            FrameworkTests.createFolderOnServer(_server.BaseUrl, Specs, minutes);
            // The server's folder still arrives, under the moved root.
            FrameworkTests.waitUntil(() => Directory.Exists(Path.Combine(towerPath, "Specs", minutes)), "the server's new folder to reach the new sync folder");
            // Waits long enough that an upload would have happened before asserting the file is
            // absent on the server.
            Thread.Sleep(3000);
            Assert.DoesNotContain(SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, Specs, 1, 100).Documents, d => d.DocumentName == notes);

            // Both directions again: the file kept back goes up.
            Assert.True(settings.ChangeDownloadSetting((long)DownloadSetting.DownloadAndUpload));
            FrameworkTests.waitUntil(() => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, Specs, 1, 100).Documents.Any(d => d.DocumentName == notes),
                "the kept-back file to upload");
        }

        [Fact]
        public void SignedOutWhileDownloadOnly_TheNextSessionUploadsAgain()
        {
            Assert.Equal(LoginState.FullyAuthenticated, SyncFrameworkInitializer.Login("ann@acme.test", "ann-pass-1", true));
            // Download-only is switched on in the first session, which is then signed out.
            Assert.True(new UserSettingHelper().ChangeDownloadSetting((long)DownloadSetting.DownloadOnly));
            new UserHelper().LogoutUser(true); // LogoutUserCommand
            // Signing out leaves the framework in NotLoggedIn.
            Assert.Equal(LoginState.NotLoggedIn, SyncFrameworkInitializer.Framework.LoginStatus);

            // A new session has both directions again (its settings start afresh).
            SyncContainer tower = FrameworkTests.signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot);
            FrameworkTests.selectWhole(tower);
            string specsPath = Path.Combine(_syncRoot, "Harbour Tower", "Specs");
            FrameworkTests.waitUntil(() => Directory.Exists(specsPath) && new ContainerHelper().AreAllContainersSynced(), "the project to be synced");
            string notes = FrameworkTests.unique("notes") + ".txt";
            // A file made in the new session reaches the server, so download-only did not carry
            // over.
            File.WriteAllText(Path.Combine(specsPath, notes), "Made in the new session.");
            FrameworkTests.waitUntil(() => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, Specs, 1, 100).Documents.Any(d => d.DocumentName == notes),
                "the local file to upload");
        }
    }
}
