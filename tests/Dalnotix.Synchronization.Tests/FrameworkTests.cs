/*
 * Drives the sync framework end to end against the in-process test service. Each test's
 * constructor writes the app settings, points XDG_CONFIG_HOME at a per-process data folder and
 * starts the framework. The test then signs in, sets the sync folder and selects the whole project
 * before watching items move both ways. Local writes are confirmed by polling the provider's
 * server listing, and folders created over the service's HTTP API are confirmed by polling the
 * disk. waitUntil bounds every such wait with Patience, and Dispose signs out and removes the
 * test's own sync folder.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Xunit;

namespace Dalnotix.Synchronization.Tests
{
    /// <summary>
    /// The sync framework (006) as the program drives it: SyncFrameworkInitializer.Start() with the program's settings
    /// (appid 1: the Collaborate provider, found by MEF beside the tests; the JaldeRio service stand-in), sign in, the
    /// sync folder, a project selected, and the job queue and workers carrying files both ways.
    /// The framework is one per process and its databases live under ApplicationData (XDG_CONFIG_HOME), so these tests
    /// share the service's collection, which runs alone; each test ends signed out with the databases cleared.
    /// </summary>
    [Collection("JaldeRio service")]
    public class FrameworkTests : IDisposable
    {
        // Seeded data (stubs/JaldeRioServer/seed.json).
        private const int Tower = 501, Drawings = 1001, Specs = 1003;
        /// <summary>
        /// Upper bound for every waitUntil poll; with the 250 ms sleep that allows about 360 checks
        /// before the test fails.
        /// </summary>
        private static readonly TimeSpan Patience = TimeSpan.FromSeconds(90);

        // ApplicationData of the framework's databases (one framework per process, so one folder too).
        internal static readonly string DataRoot = Path.Combine(Path.GetTempPath(), "framework-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The fixture is shared by the collection, so the server and its data outlive each test
        /// and items created earlier stay there; that is why created names go through unique().
        /// </summary>
        private readonly JaldeRioServerFixture _server;
        /// <summary>
        /// Each test instance gets its own sync folder, so leftovers from another test can't
        /// satisfy a File.Exists or Directory.Exists wait.
        /// </summary>
        private readonly string _syncRoot = Path.Combine(Path.GetTempPath(), "framework-sync-" + Guid.NewGuid().ToString("N"));

        public FrameworkTests(JaldeRioServerFixture server)
        {
            _server = server;
            // xUnit builds a new instance per test, so the settings are rewritten and Start()
            // called before every test, not once per class.
            startFramework();
        }

        /// <summary>
        /// The program's start: its settings (appid 1, the change set through the service), no session, then
        /// SyncFrameworkInitializer.Start(). The framework tests of the other classes start the same way.
        /// </summary>
        internal static void startFramework()
        {
            // Set before Start() so the framework's ApplicationData resolves under DataRoot; on
            // Linux .NET takes ApplicationData from XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataRoot);

            // Each key is removed before it is added, so it ends with exactly this value whatever
            // an earlier run saved in the config file.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove("appid");
            config.AppSettings.Settings.Add("appid", "1");
            config.AppSettings.Settings.Remove("activeDBforChangeset");
            config.AppSettings.Settings.Add("activeDBforChangeset", "1");
            // Save writes the exe config file, and RefreshSection drops the cached appSettings so
            // reads in this process see the new values.
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");

            // The program starts with no session: drop the one the SDK tests leave in this process.
            JaldeRio.WebApi.sdk.Authenticator.LogoutUser();
            // Only a null result is treated as failure here; it stops the test before any sign-in.
            Assert.NotNull(SyncFrameworkInitializer.Start());
        }

        /// <summary>
        /// Signs the user in with the sync folder set (as LoginUserCommand and LocalPathHelper do) and returns the project
        /// Harbour Tower as the client lists it.
        /// </summary>
        internal static SyncContainer signInWithTower(string email, string password, string syncRoot)
        {
            // Any state other than FullyAuthenticated fails the test, so the later steps only run
            // with a full session.
            Assert.Equal(LoginState.FullyAuthenticated, SyncFrameworkInitializer.Login(email, password, true));
            Directory.CreateDirectory(syncRoot); // as the client's LocalPathHelper.settingLocalPath() does
            // The directory already exists when setLocalPath receives it.
            SyncFrameworkInitializer.setLocalPath(syncRoot);
            // Single fails the test unless exactly one listed container has the project's ID.
            IContainer tower = new ContainerHelper().GetContainers(1, null).Containers.Single(c => c.ContainerId == Tower);
            // Copies the listed container's fields into the SyncContainer shape that selectWhole
            // takes.
            return new SyncContainer(tower.ContainerId, tower.ContainerType, tower.OwnerInfo.OwnerUserID, tower.ContainerName,
                tower.ContainerNumber, tower.FolderCount, tower.DocumentCount);
        }

        /// <summary>
        /// ContainerCompareCommand with the whole project ticked.
        /// </summary>
        internal static void selectWhole(SyncContainer project)
        {
            // Only the first array is filled; every other selection array and both ID lists are
            // passed empty.
            new ContainerHelper().ProcessSelectiveChanges(new[] { project }, new SyncContainer[0], new SyncContainer[0], new FolderTree[0], new FolderInfo[0],
                new List<int>(), new List<int>());
        }

        /// <summary>
        /// Login tests never create the sync folder, so deletion is skipped when it doesn't exist;
        /// otherwise it is removed recursively after signing out.
        /// </summary>
        public void Dispose()
        {
            SyncFrameworkInitializer.Logout(true);
            if (Directory.Exists(_syncRoot))
            {
                Directory.Delete(_syncRoot, true);
            }
        }

        /// <summary>
        /// Checks the timeout only after a false result, so a condition that is already true
        /// returns at once, and an exception thrown by condition ends the wait immediately.
        /// </summary>
        internal static void waitUntil(Func<bool> condition, string what)
        {
            DateTime end = DateTime.UtcNow + Patience;
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "Timed out waiting for " + what);
                Thread.Sleep(250);
            }
        }

        internal static string unique(string name)
        {
            // Adds the first six hex digits of a new GUID, e.g. "notes" becomes "notes 3f9a1c", so
            // names don't collide with items earlier tests left on the shared server.
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>
        /// Another client of the service creates a folder (through the service's own API).
        /// </summary>
        internal static void createFolderOnServer(string baseUrl, int parentFolderId, string name)
        {
            // A separate client with its own sign-in, so the change reaches the server outside the
            // framework's session.
            using (HttpClient http = new HttpClient())
            {
                // The blocking .Result calls keep this helper synchronous; the TokenKey field of
                // the login reply is sent as a header on the folder request.
                string signIn = http.PostAsync(baseUrl + "/api/User/Login",
                    new StringContent("{\"Email\":\"ann@acme.test\",\"Password\":\"ann-pass-1\"}", Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, baseUrl + "/api/ProjectFolder");
                request.Headers.Add("TokenKey", (string)JsonNode.Parse(signIn)["TokenKey"]);
                request.Content = new StringContent(new JsonObject { ["PINProjectID"] = Tower, ["ParentFolderID"] = parentFolderId, ["FolderName"] = name }.ToJsonString(), Encoding.UTF8, "application/json");
                // A refused request fails here instead of surfacing later as a waitUntil timeout.
                Assert.True(http.SendAsync(request).Result.IsSuccessStatusCode);
            }
        }

        [Fact]
        public void SelectedProject_DownloadsItsFiles_UploadsANewLocalFile_AndFollowsAServerChange()
        {
            // Selecting the whole project starts the download into a folder named after the
            // project.
            selectWhole(signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot));

            string towerPath = Path.Combine(_syncRoot, "Harbour Tower");
            string sitePlan = Path.Combine(towerPath, "Drawings", "site plan.txt");
            // The content is compared too, since the file can exist before its download has
            // finished.
            waitUntil(() => File.Exists(sitePlan) && File.ReadAllText(sitePlan) == "Site plan, revision A.", "the project's file to download");
            waitUntil(() => Directory.Exists(Path.Combine(towerPath, "Drawings", "Structural")), "the project's sub folder");

            string notes = unique("notes") + ".txt";
            File.WriteAllText(Path.Combine(towerPath, "Specs", notes), "Minutes of the site meeting.");
            // Polls the server's listing of Specs until the name written locally appears there.
            waitUntil(() => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, Specs, 1, 100).Documents.Any(d => d.DocumentName == notes),
                "the local file to upload");

            string minutes = unique("Minutes");
            // Only the framework's change tracking can bring this folder to disk, because another
            // client created it.
            createFolderOnServer(_server.BaseUrl, Specs, minutes);
            waitUntil(() => Directory.Exists(Path.Combine(towerPath, "Specs", minutes)), "the server's new folder to reach the sync folder");
        }

        [Fact]
        public void LocalRenamesAndMoves_OfAFileAndAFolder_ReachTheServerAsTheSameItems()
        {
            selectWhole(signInWithTower("ann@acme.test", "ann-pass-1", _syncRoot));
            string towerPath = Path.Combine(_syncRoot, "Harbour Tower");
            string folder = unique("Review"), file = unique("notes") + ".txt";
            // Each call queries the server again; nothing is cached between polls.
            Func<int, IEnumerable<IContainerDocument>> documents = id => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, id, 1, 100).Documents;
            Func<int, IEnumerable<IContainerFolder>> folders = id => SyncFrameworkInitializer.Provider.GetContainerItems(Tower, 0, id, 1, 100).Folders;
            // Specs must exist locally before anything is created inside it.
            waitUntil(() => Directory.Exists(Path.Combine(towerPath, "Specs")), "the project's folders");
            Directory.CreateDirectory(Path.Combine(towerPath, "Specs", folder));
            waitUntil(() => folders(Specs).Any(f => f.FolderName == folder), "the new folder to upload");
            // The server ID is captured now so later asserts can show that renames and moves keep
            // the same item.
            int folderId = folders(Specs).Single(f => f.FolderName == folder).ContainerFolderID;
            File.WriteAllText(Path.Combine(towerPath, "Specs", folder, "minutes.txt"), "Minutes of the site meeting.");
            File.WriteAllText(Path.Combine(towerPath, "Specs", file), "Notes of the site visit.");
            // Also waits for AreAllContainersSynced, so the renames start only after the framework
            // reports every container synced.
            waitUntil(() => documents(Specs).Any(d => d.DocumentName == file) && documents(folderId).Any() && new ContainerHelper().AreAllContainersSynced(), "the new files to upload");
            int fileId = documents(Specs).Single(d => d.DocumentName == file).ContainerDocumentID;

            // A move within the same parent is a rename of the file and of the folder.
            File.Move(Path.Combine(towerPath, "Specs", file), Path.Combine(towerPath, "Specs", "renamed " + file));
            Directory.Move(Path.Combine(towerPath, "Specs", folder), Path.Combine(towerPath, "Specs", "renamed " + folder));
            waitUntil(() => documents(Specs).Any(d => d.DocumentName == "renamed " + file) && folders(Specs).Any(f => f.FolderName == "renamed " + folder)
                && new ContainerHelper().AreAllContainersSynced(), "the renames to reach the server");
            // The same document ID and RevisionNumber 1 show the rename changed the existing
            // document rather than adding a revision or a new document.
            Assert.Equal(fileId, documents(Specs).Single(d => d.DocumentName == "renamed " + file).ContainerDocumentID);
            Assert.Equal(1, documents(Specs).Single(d => d.DocumentName == "renamed " + file).RevisionNumber);
            Assert.Equal(folderId, folders(Specs).Single(f => f.FolderName == "renamed " + folder).ContainerFolderID);

            // Moving into Drawings changes the parent, so the same IDs must reappear under the
            // other folder.
            File.Move(Path.Combine(towerPath, "Specs", "renamed " + file), Path.Combine(towerPath, "Drawings", "renamed " + file));
            Directory.Move(Path.Combine(towerPath, "Specs", "renamed " + folder), Path.Combine(towerPath, "Drawings", "renamed " + folder));
            waitUntil(() => documents(Drawings).Any(d => d.DocumentName == "renamed " + file) && folders(Drawings).Any(f => f.FolderName == "renamed " + folder),
                "the moves to reach the server");
            Assert.Equal(fileId, documents(Drawings).Single(d => d.DocumentName == "renamed " + file).ContainerDocumentID);
            Assert.Equal(folderId, folders(Drawings).Single(f => f.FolderName == "renamed " + folder).ContainerFolderID);
            // The file inside the moved folder is still listed under the folder's unchanged ID.
            Assert.Single(documents(folderId), d => d.DocumentName == "minutes.txt");
        }

        [Fact]
        public void Login_WithAWrongPassword_FailsWithTheServicesReason()
        {
            // A single wrong password fails with the service's reason and leaves the account
            // unlocked.
            Assert.Equal(LoginState.Failed, SyncFrameworkInitializer.Login("ann@acme.test", "not-her-password", true));
            Assert.StartsWith("Invalid credentials", SyncFrameworkInitializer.Framework.AuthenticationFailureReason);
            Assert.False(SyncFrameworkInitializer.Framework.IsAccountLocked);
        }

        [Fact]
        public void Login_TheWrongPasswordThatUsesTheLastAttempt_LocksTheAccount_TheRightOneIsRefusedThen()
        {
            // eve@acme.test is this test's own: no other test signs her in.
            for (int attempt = 1; attempt <= 5; attempt++)
            {
                // Every attempt is checked: IsAccountLocked stays false for attempts 1 to 4 and
                // becomes true on the fifth, e.g. attempt 3 expects false.
                Assert.Equal(LoginState.Failed, SyncFrameworkInitializer.Login("eve@acme.test", "not-her-password", true));
                Assert.Equal(attempt == 5, SyncFrameworkInitializer.Framework.IsAccountLocked);
            }
            // Once the account is locked, the correct password is refused as well.
            Assert.Equal(LoginState.Failed, SyncFrameworkInitializer.Login("eve@acme.test", "eve-pass-1", true));
            Assert.True(SyncFrameworkInitializer.Framework.IsAccountLocked); // LoginUserCommand shows the reason on the sign-in page
            Assert.StartsWith("Your account is locked", SyncFrameworkInitializer.Framework.AuthenticationFailureReason);
        }

        [Fact]
        public void LoginViaSSO_WithTheSamlResponseOfTheSignInPage_SignsIn_AnyOtherIsRefused()
        {
            // LoginUserCommand: the SSO details, then IDPWindow's browser on the sign-in page, which posts the
            // SAMLResponse field to the SAML address.
            string message;
            // The out message is not checked by this test.
            ISSOClientInfo sso = SyncFrameworkInitializer.GetSSOInfo("dee@acme.test", out message);
            string page;
            using (HttpClient browser = new HttpClient())
            {
                // Fetches the sign-in page from the address in the SSO details, as the browser
                // window would.
                page = browser.GetStringAsync(sso.SigninRequestURL).Result;
            }
            // The page's form must post to the SAML response address given in the same SSO
            // details.
            Assert.Contains("action=\"" + sso.SamlResponseURL + "\"", page);
            // Takes the hidden SAMLResponse field's value from the page's HTML with a regular
            // expression.
            string samlValue = Regex.Match(page, "name=\"SAMLResponse\" value=\"([^\"]+)\"").Groups[1].Value;

            // A hand-built base64 response that didn't come from the page is refused.
            Assert.Equal(LoginState.Failed, SyncFrameworkInitializer.LoginViaSSO("dee@acme.test", Convert.ToBase64String(Encoding.UTF8.GetBytes("<samlp:Response/>"))));
            // The page's genuine value is refused for a different user, so a response only signs
            // in the user it was issued for.
            Assert.Equal(LoginState.Failed, SyncFrameworkInitializer.LoginViaSSO("ann@acme.test", samlValue));
            Assert.Equal(LoginState.FullyAuthenticated, SyncFrameworkInitializer.LoginViaSSO("dee@acme.test", samlValue));
            // The framework's user repository records the SSO user as the active user.
            Assert.Equal("dee@acme.test", SyncFrameworkInitializer.DbHelper.UserRepository.GetActiveUser().Login);
        }
    }
}
