/*
 * Checks that what the client's settings page saves through UserSettingHelper is kept for the user
 * and changes what the sync framework does. Each test starts the framework in the constructor, and
 * Dispose deletes any saved proxy, logs out with true and removes the temporary sync folder, so no
 * setting, sign-in or file carries into the next test of the collection. Most tests sign in,
 * change a setting, write files into the Specs folder of Harbour Tower and then poll with
 * waitUntil until the server's listing, the failed notifications or a stopwatch shows the effect.
 * The bandwidth test times the upload from the moment its job is raised on EventManager.JobAdded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Xunit;

namespace Dalnotix.Synchronization.Tests
{
    /// <summary>
    /// The client's settings page over the sync framework (006), through what SettingsViewModel and its commands call:
    /// bandwidth, notifications, upload preference and excluded file types (UserSettingHelper), the proxy (UserSettingHelper,
    /// ISyncFramework.ApplyProxySettings at start) and the single sign-on details of a login (GetSSOInfo).
    /// Same start and clean-up as <see cref="FrameworkTests"/>.
    /// </summary>
    [Collection("JaldeRio service")]
    public class FrameworkSettingsTests : IDisposable
    {
        // Seeded data (stubs/JaldeRioServer/seed.json).
        private const int Tower = 501, Specs = 1003;

        /// <summary>
        /// A new folder name under the temp directory for each test instance, so tests never find
        /// files left by another run.
        /// </summary>
        private readonly string _syncRoot = Path.Combine(Path.GetTempPath(), "settings-sync-" + Guid.NewGuid().ToString("N"));

        public FrameworkSettingsTests(JaldeRioServerFixture server)
        {
            FrameworkTests.startFramework();
        }

        public void Dispose()
        {
            // Done on every test, not just the proxy test, so a proxy saved by a failing test
            // cannot break the logins of the tests after it.
            new UserSettingHelper().DeleteProxySetting();
            SyncFrameworkInitializer.Logout(true);
            if (Directory.Exists(_syncRoot))
            {
                Directory.Delete(_syncRoot, true);
            }
        }

        [Fact]
        public void Settings_AreKeptForTheUser_WhenTheProgramStartsAgain()
        {
            Assert.Equal(LoginState.FullyAuthenticated, SyncFrameworkInitializer.Login("ann@acme.test", "ann-pass-1", true));
            UserSettingHelper settings = new UserSettingHelper();
            // ApplyBandwidthSettingsCommand, ApplyNotificationSettingsCommand, SettingsViewModel.ExcludeList
            Assert.True(settings.ChangeDownloadLimit(512));
            Assert.True(settings.ChangeUploadLimit(128));
            Assert.True(settings.ChangeNotification(2)); // conflicts only
            Assert.True(settings.ChangeExcludeList("tmp,bak"));
            Assert.True(settings.ChangeUploadPreference((long)UploadPreference.IgnoreSelected, ".psd, .dwl"));
            // Rejected because the type lacks its leading dot; the assertions below show it leaves
            // the earlier IgnoreSelected ".psd, .dwl" in place.
            Assert.False(settings.ChangeUploadPreference((long)UploadPreference.AllowSelected, "psd")); // the client says UploadPreferenceInvalid

            // The program closes signed in and starts again: the saved user signs in by itself.
            SyncFrameworkInitializer.Framework.Logout(false);
            // Reading the values only after this second sign-in shows they were stored for the
            // user and not just held for the first session.
            Assert.Equal(LoginState.FullyAuthenticated, SyncFrameworkInitializer.Framework.AutoLogin());

            // as SettingsViewModel.ResetBandwidth / ResetNotification and the exclude list read them
            UserSettingsProxy saved = settings.GetActiveUserSetting();
            Assert.Equal(512, saved.DownloadLimit);
            Assert.Equal(128, saved.UploadLimit);
            Assert.Equal(2, saved.Notification);
            Assert.Equal("tmp,bak", saved.ExcludeList);
            Assert.Equal((long)UploadPreference.IgnoreSelected, settings.CurrentUserUploadPreference());
            Assert.Equal(".psd, .dwl", settings.CurrentUserSelectedList());
        }

        [Fact]
        public void ExcludedFileType_IsNotUploaded_ButListedAsFailed()
        {
            SyncContainer tower = FrameworkTests.signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot);
            // Set before selectWhole, so the rule is already in force when the project starts
            // syncing and the files below are written.
            Assert.True(new UserSettingHelper().ChangeExcludeList("tmp,bak"));
            FrameworkTests.selectWhole(tower);
            string specsPath = Path.Combine(_syncRoot, "Harbour Tower", "Specs");
            // Waiting until every container is synced keeps the files written next from being
            // mixed into the first download of the project.
            FrameworkTests.waitUntil(() => Directory.Exists(specsPath) && new ContainerHelper().AreAllContainersSynced(), "the project to be synced");

            string draft = FrameworkTests.unique("draft") + ".tmp", notes = FrameworkTests.unique("notes") + ".txt";
            File.WriteAllText(Path.Combine(specsPath, draft), "Work in progress.");
            File.WriteAllText(Path.Combine(specsPath, notes), "Minutes of the site meeting.");
            NotificationHelper notifications = new NotificationHelper();
            FrameworkTests.waitUntil(() => notifications.GetAllFailedNotifications().Any(n => notifications.GetItemFullPath(n) == Path.Combine(specsPath, draft)),
                "the excluded file to be listed as failed");
            // The allowed file is awaited first, so the check that the excluded one is absent is
            // not passing merely because its upload had not been reached yet.
            FrameworkTests.waitUntil(() => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, Specs, 1, 100).Documents.Any(d => d.DocumentName == notes),
                "the other file to upload");
            Assert.DoesNotContain(SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, Specs, 1, 100).Documents, d => d.DocumentName == draft);
        }

        [Fact]
        public void UploadPreference_AllButTheseTypes_KeepsThemHere_OnlyTheseTypes_UploadsOnlyThem()
        {
            SyncContainer tower = FrameworkTests.signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot);
            UserSettingHelper settings = new UserSettingHelper();
            Assert.True(settings.ChangeUploadPreference((long)UploadPreference.IgnoreSelected, ".psd")); // ApplyUploadPreferenceCommand
            FrameworkTests.selectWhole(tower);
            string specsPath = Path.Combine(_syncRoot, "Harbour Tower", "Specs");
            FrameworkTests.waitUntil(() => Directory.Exists(specsPath) && new ContainerHelper().AreAllContainersSynced(), "the project to be synced");
            // Reads the server's listing of Specs again on every call, so each check sees the
            // latest uploads.
            Func<string, bool> uploaded = name => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, Specs, 1, 100).Documents.Any(d => d.DocumentName == name);

            string layers = FrameworkTests.unique("layers") + ".psd", notes = FrameworkTests.unique("notes") + ".txt";
            File.WriteAllText(Path.Combine(specsPath, layers), "Image layers.");
            File.WriteAllText(Path.Combine(specsPath, notes), "Minutes of the site meeting.");
            // Waiting for both the upload and the fully synced state means the .psd file has also
            // been dealt with before it is checked.
            FrameworkTests.waitUntil(() => uploaded(notes) && new ContainerHelper().AreAllContainersSynced(), "the other file to upload");
            Assert.False(uploaded(layers));

            // Now the opposite rule: only .psd files go up, so the .txt written just after must
            // stay local.
            Assert.True(settings.ChangeUploadPreference((long)UploadPreference.AllowSelected, ".psd"));
            string sketch = FrameworkTests.unique("sketch") + ".psd", draft = FrameworkTests.unique("draft") + ".txt";
            File.WriteAllText(Path.Combine(specsPath, draft), "Not to be uploaded.");
            File.WriteAllText(Path.Combine(specsPath, sketch), "A sketch.");
            FrameworkTests.waitUntil(() => uploaded(sketch) && new ContainerHelper().AreAllContainersSynced(), "the selected type to upload");
            Assert.False(uploaded(draft));
        }

        [Fact]
        public void BandwidthLimits_PaceTheNextUpload_AndTheNextDownload()
        {
            // 192 KB at 64 KB per second: 3 s each way (unlimited, about a second here); new bytes, so that every chunk is sent
            byte[] scanBytes = new byte[192 * 1024];
            new Random().NextBytes(scanBytes);
            SyncContainer tower = FrameworkTests.signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot);
            FrameworkTests.selectWhole(tower);
            string scan = FrameworkTests.unique("scan") + ".bin", scanPath = Path.Combine(_syncRoot, "Harbour Tower", "Specs", scan);
            FrameworkTests.waitUntil(() => Directory.Exists(Path.GetDirectoryName(scanPath)) && new ContainerHelper().AreAllContainersSynced(), "the project to be synced");

            // the upload is timed from its job, past the local change detection
            UserSettingHelper settings = new UserSettingHelper();
            Stopwatch clock = new Stopwatch();
            // Stopwatch.Start does nothing on a running stopwatch, so a second job for the same
            // path does not move the start time.
            EventHandler onJobAdded = (o, e) => { if (((QueueItemEventArgs)e).Job.SourcePath == scanPath) clock.Start(); };
            EventManager.JobAdded += onJobAdded;
            try
            {
                Assert.True(settings.ChangeUploadLimit(64)); // ApplyBandwidthSettingsCommand
                File.WriteAllBytes(scanPath, scanBytes);
                FrameworkTests.waitUntil(() => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, Specs, 1, 100).Documents.Any(d => d.DocumentName == scan),
                    "the file to upload");
                // 192 KB at 64 KB per second should take 3 s; the check asks for 2.5 s, which
                // leaves half a second of slack for timing and still sits well above the unlimited
                // time of about a second.
                Assert.True(clock.Elapsed >= TimeSpan.FromSeconds(2.5), "the upload took " + clock.Elapsed);

                // the file comes down to an empty sync folder
                SyncFrameworkInitializer.Logout(true);
                // With the folder gone after signing out, the next sync of the project has to
                // download the file again, under the new limit.
                Directory.Delete(_syncRoot, true);
                tower = FrameworkTests.signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot);
                // Set before the project is selected, and the clock restarted just before
                // selection, so the measured time covers the paced download rather than the
                // sign-in.
                Assert.True(settings.ChangeDownloadLimit(64));
                clock.Restart();
                FrameworkTests.selectWhole(tower);
                FrameworkTests.waitUntil(() => File.Exists(scanPath), "the file to download");
                Assert.True(clock.Elapsed >= TimeSpan.FromSeconds(2.5), "the download took " + clock.Elapsed);
            }
            finally
            {
                EventManager.JobAdded -= onJobAdded;
                // Put back to -1 even when an assertion fails, so the 64 KB limits do not stay on
                // the user for later tests.
                settings.ChangeUploadLimit(-1);
                settings.ChangeDownloadLimit(-1);
            }
        }

        [Fact]
        public void ProxySetting_CarriesTheServiceCalls_FromTheNextStartToo_UntilDeleted()
        {
            // a proxy that nobody answers on this machine
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port; stopping the listener at once leaves that
            // port with nothing behind it, so any call through the proxy fails to connect.
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();

            // ApplyProxySettingsCommand, then the proxy page as SettingsViewModel.ResetProxy fills it
            UserSettingHelper settings = new UserSettingHelper();
            // The false is the bypass-local flag, as the saved ProxyBypassLocal shows below; with
            // it off, even calls to the local service go through the proxy.
            Assert.True(settings.SetProxySetting("http://", "localhost", port, false, "joe", "joe-pass", "ACME"));
            ProxySettingsProxy saved = settings.GetProxySetting();
            Assert.Equal(new[] { "http://", "localhost", port, "joe", "joe-pass", "ACME" },
                new[] { saved.ProxyType, saved.ProxyServer, saved.ProxyPort, saved.ProxyUsername, saved.ProxyPassword, saved.ProxyDomain });
            Assert.False(saved.ProxyBypassLocal);

            // A new start of the program (no proxy in force yet) applies the saved one.
            JaldeRio.WebApi.sdk.Authenticator.SetProxy(false, false, null, null, false, null, null, null);
            SyncFrameworkInitializer.Framework.ApplyProxySettings();
            // The sign-in is sent to the dead proxy port and so cannot reach full authentication.
            Assert.NotEqual(LoginState.FullyAuthenticated, SyncFrameworkInitializer.Login("ann@acme.test", "ann-pass-1", true));

            // Deleting the saved proxy is enough for the next sign-in to reach the service again,
            // with no further call to apply settings.
            Assert.True(settings.DeleteProxySetting());
            Assert.Null(settings.GetProxySetting());
            Assert.Equal(LoginState.FullyAuthenticated, SyncFrameworkInitializer.Login("ann@acme.test", "ann-pass-1", true));
        }

        [Fact]
        public void SsoDetails_OfAUserWithoutSingleSignOn_AreEmpty_WithTheServicesReason()
        {
            string message;
            // The reason comes back through the out parameter while the returned details carry
            // empty request and response URLs.
            ISSOClientInfo info = SyncFrameworkInitializer.GetSSOInfo("ann@acme.test", out message); // LoginUserCommand, LogUserWithSsoCommand
            Assert.True(string.IsNullOrEmpty(info.SigninRequestURL) && string.IsNullOrEmpty(info.SamlResponseURL));
            Assert.Equal("Single sign-on is not enabled for this user", message);
        }
    }
}
