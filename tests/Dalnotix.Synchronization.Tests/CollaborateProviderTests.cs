using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Collaborate;
using Dalnotix.Synchronization.Common.Exceptions;
using Dalnotix.Synchronization.Common.Storage;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Xunit;

namespace Dalnotix.Synchronization.Tests
{
    /// <summary>
    /// The Collaborate storage provider (002) as the framework gets it: the IStorageProvider export of AppId 1,
    /// composed through MEF, working against the JaldeRio service stand-in.
    /// </summary>
    [Collection("JaldeRio service")]
    public class CollaborateProviderTests
    {
        // Seeded data (stubs/JaldeRioServer/seed.json).
        private const int Tower = 501, Drawings = 1001, Specs = 1003, Ann = 101;

        /// <summary>
        /// Single throws if the assembly exports no provider with AppId 1, or more than one. A new
        /// container on each call gives each test its own provider instance.
        /// </summary>
        private static IStorageProvider compose()
        {
            CompositionContainer container = new CompositionContainer(new AssemblyCatalog(typeof(CollaborateStorageProvider).Assembly));
            return container.GetExportedValues<IStorageProvider>().Single(p => p.AppId == 1);
        }

        /// <summary>
        /// Login and LinkUser must both succeed, in that order, before the provider is returned; a
        /// failure stops the calling test here.
        /// </summary>
        private static IStorageProvider signedIn()
        {
            IStorageProvider provider = compose();
            int securityMode;
            string message;
            Assert.Equal(LoginResponse.Successful, provider.LoginUser("ann@acme.test", "ann-pass-1", out securityMode, out message));
            Assert.Equal(LoginResponse.Successful, provider.LinkUser());
            return provider;
        }

        /// <summary>
        /// Appends six hex digits of a new GUID, for example "Minutes 3fa91c", so repeated runs
        /// against the same in-memory data do not collide with names already taken.
        /// </summary>
        private static string unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        [Fact]
        public void LoginUser_RefusesAWrongPassword_ThenSignsInAndLinks()
        {
            IStorageProvider provider = compose();
            int securityMode;
            string message;

            // A refused login returns AuthenticationFailure with a message beginning "Invalid
            // credentials."; the same provider instance can still sign in afterwards.
            Assert.Equal(LoginResponse.AuthenticationFailure, provider.LoginUser("ann@acme.test", "not-her-password", out securityMode, out message));
            Assert.StartsWith("Invalid credentials.", message);

            Assert.Equal(LoginResponse.Successful, provider.LoginUser("ann@acme.test", "ann-pass-1", out securityMode, out message));
            Assert.Equal(0, securityMode);
            Assert.Equal(LoginResponse.Successful, provider.LinkUser());
            Assert.Equal((Ann, "ann@acme.test"), (provider.User.UserId, provider.User.UserName));
        }

        [Fact]
        public void Listing_ShowsTheContainersTheirFoldersAndItems()
        {
            IStorageProvider provider = signedIn();

            // Ann's account holds exactly one container, so Single both checks the count and
            // returns that container.
            IContainer tower = Assert.Single(provider.GetContainerList(1, 10).Containers);
            Assert.Equal((Tower, "Harbour Tower", Ann), (tower.ContainerId, tower.ContainerName, tower.OwnerInfo.OwnerUserID));

            IEnumerable<string> roots = provider.GetContainerFolderList(Tower, 0, 0, 1, 10).Folders.Select(f => f.FolderName);
            Assert.Contains("Drawings", roots);
            Assert.Contains("Specs", roots);

            IContainerItems items = provider.GetContainerItems(Tower, 0, Drawings, 1, 10);
            Assert.Contains(items.Folders, f => f.FolderName == "Structural" && f.ParentFolderID == Drawings);
            Assert.Contains(items.Documents, d => d.DocumentName == "site plan.txt" && d.ContainerFolderID == Drawings);
        }

        [Fact]
        public void Folders_AreCreatedRenamedAndRemoved_AndAFolderThatIsNotThereIsPermissionDenied()
        {
            IStorageProvider provider = signedIn();
            string name = unique("Minutes");

            // CreateFolder returns the new folder's id, and a positive id marks success.
            int folderId = provider.CreateFolder(Tower, 0, Specs, name);
            Assert.True(folderId > 0);
            Assert.True(provider.RenameFolder(Tower, 0, folderId, Specs, name + " old"));
            Assert.Equal(name + " old", provider.GetFolderDetails(Tower, folderId).FolderName);

            // After removal the folder is no longer listed under Specs, and asking for its items
            // throws PermissionDeniedException instead of returning an empty list.
            Assert.True(provider.RemoveFolder(Tower, 0, folderId, true));
            Assert.DoesNotContain(provider.GetContainerItems(Tower, 0, Specs, 1, 100).Folders, f => f.ContainerFolderID == folderId);
            Assert.Throws<PermissionDeniedException>(() => provider.GetContainerItems(Tower, 0, folderId, 1, 10));
        }

        [Fact]
        public async Task UploadFiles_CallsUploadSuccess_AndTheFileDownloadsBack()
        {
            IStorageProvider provider = signedIn();
            TaskCompletionSource<int[]> uploaded = new TaskCompletionSource<int[]>();
            // The callbacks complete the task source from whatever thread the provider calls them
            // on; TrySet keeps a second callback from throwing.
            provider.UploadSuccess = (containerId, folderId, fileId, version, filePath) => uploaded.TrySetResult(new[] { containerId, folderId, fileId });
            provider.UploadFailed = (fileId, filePath, canRetry, error) => uploaded.TrySetException(new Exception(error));
            int accountId = provider.GetAccountIdForUser(Ann);
            // The value of the first S3 info entry for the account is passed as the bucket for the
            // upload.
            string bucket = provider.GetS3InfoForAccount(accountId)[0].Value;

            byte[] bytes = new byte[10000];
            // The fixed seed makes the same 10,000 bytes on every run, so a mismatch is
            // reproducible.
            new Random(3).NextBytes(bytes);
            string path = Path.Combine(Path.GetTempPath(), unique("upload").Replace(' ', '-') + ".bin");
            File.WriteAllBytes(path, bytes);
            try
            {
                // UploadFiles returns one token per path right away; the upload itself finishes
                // later and is reported through UploadSuccess or UploadFailed.
                IFileUploadTokenInfo token = Assert.Single(provider.UploadFiles(Tower, 0, Specs, new[] { path }, accountId, Ann, 0, bucket, string.Empty));
                Assert.Equal(path, token.path);
                // Waits at most 60 seconds. A failure callback surfaces here as the exception
                // carrying the provider's error text.
                int[] result = await uploaded.Task.WaitAsync(TimeSpan.FromSeconds(60));
                Assert.Equal((Tower, Specs), (result[0], result[1]));

                // Downloading by the file id from the success callback and comparing bytes checks
                // the stored content, not just the upload's report.
                provider.DownloadFile(provider.GetDownloadURL(Tower, 0, result[2], false), path + ".back");
                Assert.Equal(bytes, File.ReadAllBytes(path + ".back"));
            }
            finally
            {
                // Runs even when an assertion fails. File.Delete does not throw for a missing
                // file, so it does not matter if the .back copy was never written.
                File.Delete(path);
                File.Delete(path + ".back");
            }
        }

        [Fact]
        public void GetChanges_ReportsAFolderCreatedOnTheServer()
        {
            IStorageProvider provider = signedIn();
            // The returned LastSyncContext marks a position in the feed; passing it back asks only
            // for changes made after that point.
            IChangeSet before = provider.GetChanges(new[] { Tower }, new int[0], string.Empty, 1);
            Assert.True(before.IsLinked);

            int folderId = provider.CreateFolder(Tower, 0, Specs, unique("Submittals"));

            IChangeSet after = provider.GetChanges(new[] { Tower }, new int[0], before.LastSyncContext, 1);
            IChangeItem change = Assert.Single(after.ChangeSet);
            // Item type 2 and activity 1 match the store's FolderItem and Create numbering for a
            // newly created folder.
            Assert.Equal((Tower, folderId, 2, 1), (change.ParentID, change.ItemId, change.ItemType, change.ActivityType));
            // A new context shows that the feed position moved past the creation.
            Assert.NotEqual(before.LastSyncContext, after.LastSyncContext);
        }
    }
}
