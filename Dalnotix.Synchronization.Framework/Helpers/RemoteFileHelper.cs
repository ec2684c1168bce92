/*
 * Carries out the cloud side of one file sync job: delete, upload, rename or move a document
 * through the provider, using the job's container, parent and item ids. The constructor builds an
 * extension filter from the active user setting and the upload preference, and UploadFile checks
 * each file against it. Most operations load the document's database record, rebuild its local
 * path from the user's local root, container name, folder relative path and document name, and
 * store that path on the job before calling the provider. The database record is then updated or
 * deleted. In the delete, rename and move operations, finally blocks remove the job's entry from
 * the shared FileComparerMonitor collections whether or not the provider call succeeds; UploadFile
 * removes its entry only on PermissionDeniedException.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Exceptions;
using Dalnotix.Synchronization.Common.Extensions;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Common.Eventing;
using Alphaleonis.Win32.Filesystem;
using Container=Dalnotix.Synchronization.Common.Models.Container;
using Document=Dalnotix.Synchronization.Common.Models.Document;
using Folder=Dalnotix.Synchronization.Common.Models.Folder;
using Dalnotix.Synchronization.Framework.Monitor;

#endregion

namespace Dalnotix.Synchronization.Framework.Helpers
{
    using Common = Dalnotix.Synchronization.Common;

    /// <summary>
    /// Processor Helper for remote file operations
    /// </summary>
    public partial class RemoteFileHelper : BaseHelper
    {
        /// <summary>
        /// Holds lower-case extensions without a dot, because UploadFile compares them with a
        /// normalized extension using plain list equality. Entries the constructor copies from
        /// ExcludeExtensions are added unchanged, so they match only if they are stored in that
        /// same form.
        /// </summary>
        private readonly IList<string> ignoredExtensions = new List<string>(new[] { "ignored", "permissiondenied" });

        /// <summary>
        /// The only extensions uploaded (upload preference AllowSelected); null: all but the ignored ones.
        /// </summary>
        private readonly string[] allowedExtensions;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteFileHelper" /> class.
        /// </summary>
        public RemoteFileHelper(Job job) : base(SyncFrameworkInitializer.Provider, job)
        {
            // With no active user setting, only the two built-in entries and any preference-driven
            // entries are ignored.
            var userSettings = database.UserSettingRepository.GetActiveUserSetting();
            if (userSettings != null)
            {
                foreach (string extension in userSettings.ExcludeExtensions)
                {
                    ignoredExtensions.Add(extension);
                }
            }

            // the upload preference with its list of extensions (".psd, .dwl")
            var preference = (UploadPreference)database.ApplicationSettingsRepository.GetUserUploadPreference();
            // A null list becomes an empty array. For example " .PSD, .dwl," yields ["psd",
            // "dwl"]: each entry is trimmed, stripped of leading dots and lowercased, and empty
            // entries are dropped.
            string[] selected = (database.ApplicationSettingsRepository.GetUserSelectedList() ?? string.Empty).Split(',')
                .Select(x => x.Trim().TrimStart('.').ToLower()).Where(x => x.Length > 0).ToArray();
            // IgnoreSelected extends the ignore list and AllowSelected makes the selection a
            // whitelist. Any other preference leaves allowedExtensions null, so every extension
            // that is not ignored is uploaded.
            if (preference == UploadPreference.IgnoreSelected)
            {
                foreach (string extension in selected)
                {
                    ignoredExtensions.Add(extension);
                }
            }
            else if (preference == UploadPreference.AllowSelected)
            {
                // The ignore list is still checked first, so an extension that is both excluded
                // and selected is rejected.
                allowedExtensions = selected;
            }
        }

        /// <summary>
        /// Gets the document details from cloud
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <param name="containerType">Type of the container.</param>
        /// <param name="itemId">The document id.</param>
        /// <returns></returns>
        public IContainerDocument GetDocumentDetails(int containerId, int containerType, int itemId)
        {
            return Provider.GetDocumentDetails(containerId, containerType, itemId);
        }

        /// <summary>
        /// Gets the download URL.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <param name="containerType">Type of the container.</param>
        /// <param name="itemId">The document id.</param>
        /// <param name="downloadWithMarkup">Should provide the Download URL which includes Markup Annotations. If false, it downloads original file</param>
        /// <returns>
        /// Download URL as string
        /// </returns>
        public string GetDownloadURL(int containerId, int containerType, int itemId, bool downloadWithMarkup)
        {
            // Passes false for the provider's final argument on every call.
            return Provider.GetDownloadURL(containerId, containerType, itemId, downloadWithMarkup, false);
        }

        /// <summary>
        /// Deletes the remote file.
        /// </summary>
        public void DeleteRemoteFile()
        {
            var containerId = (int)this.Job.ContainerId;
            var folderId = (int)this.Job.ParentId;
            var itemId = (int)this.Job.ItemId;
            Common.Log.WriteLog(string.Format("delete to server started - {0}", itemId.ToString()));
            // The record must exist locally. Without it the method throws
            // ObjectNotPresentException and never contacts the provider.
            var document = database.DocumentRepository.GetByContainerIdAndId(containerId, itemId);
            if (document != null)
            {
                var userSettings = database.UserSettingRepository.GetActiveUserSetting();
                var container = database.ContainerRepository.GetById(document.ContainerId);
                // Example: LocalPath "C:\Sync", container "Projects", FolderRelativePath "a\b" and
                // name "x.dwg" give C:\Sync\Projects\a\b\x.dwg. The stored relative path is
                // converted to the platform separator first.
                this.Job.SourcePath = Alphaleonis.Win32.Filesystem.Path.Combine(userSettings.LocalPath, container.ContainerName, document.FolderRelativePath.Replace('\\', Path.DirectorySeparatorChar),
                                                   document.DocumentName);
                try
                {
                    // A false result becomes an InvalidOperationException. The database row is
                    // deleted only after the provider reports success, so a failed remote delete
                    // keeps the row.
                    if (!Provider.RemoveDocument(containerId, (int)container.ContainerType, folderId, itemId,
                                                 document.DocumentSize.ToString()))
                        throw new InvalidOperationException("Delete operation failed");
                    database.DocumentRepository.Delete(itemId);
                }
                catch (PermissionDeniedException ex)
                {
                    // Only the two permission exceptions are logged here. Each is rethrown, and
                    // any other exception propagates unlogged.
                    Log.WriteLog(ex);
                    throw;
                }
                catch (PermissionNotDeterminedException ex)
                {
                    Log.WriteLog(ex);
                    throw;
                }
                finally
                {
                    // Runs on success and on failure. The key is the lower-cased ActionDetails, so
                    // it removes only entries that were added in lower case.
                    lock (FileComparerMonitor.Instance.DeletingItems)
                    {
                        FileComparerMonitor.Instance.DeletingItems.Remove(this.Job.ActionDetails.ToLower());
                    }
                }
            }
            else
                throw new ObjectNotPresentException("File does not exists in local for cloud", itemId);

            // Reached only when the remote and database deletes both succeed, because every
            // failure above leaves the method.
            FileHelper fileHelper = new FileHelper();
            fileHelper.DeleteConflictAndFailuresIfAny(containerId, itemId);
            Common.Log.WriteLog(string.Format("delete to server ended - {0}", itemId.ToString()));
        }

        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <param name="filepath">The filepath.</param>
        /// <param name="conflictaction">The conflictaction.</param>
        public void UploadFile(string filepath, ConflictAction conflictaction, string token)
        {

            {
                AccountBucketInfo accountBucketInfo;
                // Convert.ToInt32 throws OverflowException for ids outside the int range.
                int containerId = Convert.ToInt32(this.Job.ContainerId);
                int folderid = Convert.ToInt32(this.Job.ParentId);
                long documentid = this.Job.ItemId;
                this.Job.SourcePath = filepath;
                long userId = Job.UserId;
                SyncFrameworkInitializer.Framework.UsersMappedToAccounts.TryGetValue(Job.ContainerId, out accountBucketInfo);
                int appId = Convert.ToInt32(ConfigurationManager.AppSettings["appid"]);

                Document document = null;
                UserSetting userSettings = database.UserSettingRepository.GetActiveUserSetting();
                Common.Log.WriteLog(string.Format("upload to server started - {0}", documentid.ToString()));

                // A positive item id means an existing document is being updated. Zero or a
                // negative id means a new file with no record yet.
                if (documentid > 0)
                {
                    document = database.DocumentRepository.GetByContainerIdAndId(containerId, documentid);
                    if (document != null)
                    {
                        // If the recorded location differs from the supplied path, the job
                        // switches to the recorded path and raises UploadJobFilePathChanged with
                        // the new and old paths. Equals is case-sensitive, so a difference only in
                        // letter case also triggers the switch.
                        string abs = Path.Combine(userSettings.LocalPath, database.ContainerRepository.GetById(Job.ContainerId).ContainerName, document.FolderRelativePath.Replace('\\', Path.DirectorySeparatorChar), document.DocumentName);
                        if (!abs.Equals(filepath))
                        {
                            Job.SourcePath = abs;
                            EventManager.UploadJobFilePathChanged(this, abs, filepath);
                            filepath = abs;
                        }
                    }
                }
                // Example: "Plan.DWG" gives "dwg". A file with no extension gives "", which passes
                // when allowedExtensions is null but fails under AllowSelected, since empty
                // entries were filtered out of the selection.
                string fileExtension = Path.GetExtension(filepath).ToLower().TrimStart('.');
                if (!this.ignoredExtensions.Contains(fileExtension) && (allowedExtensions == null || allowedExtensions.Contains(fileExtension)))
                {
                    if (documentid > 0)
                    {
                        // The server copy is checked before uploading. If it is missing, or its
                        // name differs ignoring case, the method throws
                        // NotPresentinServerException, so the upload waits until the rename is
                        // applied locally.
                        IContainerDocument doc = Provider.GetDocumentDetails(containerId, (int)Job.ContainerType, (int)documentid);
                        if (doc == null)
                        {
                            Common.Log.WriteLog(string.Format("supposed to be present in server but not found document id - {0}", documentid.ToString()));
                            throw new NotPresentinServerException(string.Format("supposed to be present in server but not found document id = {0}", documentid.ToString()));
                        }
                        if (document != null && !doc.DocumentName.ToLower().Equals(document.DocumentName.ToLower()))
                        {
                            Common.Log.WriteLog(string.Format("Renamed in server...try later once the rename job is executed in local - {0}", documentid.ToString()));

                            throw new NotPresentinServerException(
                               string.Format("Renamed in server...try later once the rename job is executed in local- document id = {0}", documentid.ToString()));
                        }
                        if (doc != null && document != null)
                        {
                            // With ConflictAction.Unset the revision comparison is skipped and the
                            // upload proceeds.
                            if (conflictaction == ConflictAction.Unset) { }
                            else
                            {
                                // A conflict requires different revision numbers, an active user
                                // setting, and a conflict setting other than KeepBoth.
                                // ReplaceWithServer throws NotRecommendedConflictException; any
                                // other setting throws VersionConflictException.
                                if (doc.RevisionNumber != document.RevisionNumber && userSettings != null && userSettings.Conflict != (long)ConflictSettings.KeepBoth)
                                {
                                    if (userSettings.Conflict == (long)ConflictSettings.ReplaceWithServer)
                                    {
                                        Common.Log.WriteLog(string.Format("Conflict detected while uploading...so skipping upload, as user setting says ReplaceWithServerVersion. FileName - {0}", document.DocumentName));

                                        throw new NotRecommendedConflictException(
                                            "Conflict detected while uploading..skipping upload accrding to setting");
                                    }
                                    throw new VersionConflictException(
                                        "Cloud version of file is newer than Local version");
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a new file, a record with the same name in the same folder and
                        // container stops the upload with AlreadyPresentinLocalDBException.
                        var dbdocument = database.DocumentRepository.GetByFolderIdContainerIdAndName(containerId,
                                                                                                     folderid, Path.GetFileName(filepath));
                        if (dbdocument != null)
                            throw new AlreadyPresentinLocalDBException("Already exists in local DB");
                    }
                    // The disk check comes after the server checks. For a new file the exception
                    // carries id 0.
                    if (!File.Exists(filepath))
                        throw new ObjectNotPresentException("File does not exists in local for cloud", (int)documentid);

                    try
                    {
                        // Uploads a single-file list. The upload limit is -1 when there is no user
                        // setting, and documentid is passed through, which is 0 or less for a new
                        // file.
                        Provider.UploadFiles(containerId, (int)Job.ContainerType, folderid, new List<string> { filepath },
                                                                         accountBucketInfo.AccountId, Convert.ToInt32(userId), Convert.ToInt32(documentid),
                                                                         accountBucketInfo.S3BucketName, token, userSettings == null ? -1 : userSettings.UploadLimit);
                    }
                    catch (PermissionDeniedException ex)
                    {
                        // Removes the unmodified file path from UploadingFiles only on
                        // PermissionDeniedException. After any other exception the entry stays,
                        // for the caller to clear, for example through ProcessFailedFile.
                        lock (FileComparerMonitor.Instance.UploadingFiles)
                        {
                            FileComparerMonitor.Instance.UploadingFiles.Remove(filepath);
                        }
                        Log.WriteLog(ex);
                        throw;
                    }
                }
                else
                {
                    // A filtered extension is rejected before any server or database lookup for
                    // the upload.
                    throw new InvalidExtensionException("Invalid file extension cannot be synced");
                }
                Log.WriteLog(string.Format("upload to server ended - {0}", documentid.ToString()));
            }
        }

        /// <summary>
        /// Processes the failed file.
        /// </summary>
        /// <param name="folderid">The folderid.</param>
        /// <param name="filepath">The filepath.</param>
        /// <param name="canRetry">if set to <c>true</c> [can retry].</param>
        public void ProcessFailedFile(int folderid, string filepath, bool canRetry, string reasonFailure)
        {
            // Hands the path to the worker queue as a failed file Create job with the given retry
            // flag and reason, then removes it from UploadingFiles under the same raw-path key
            // that UploadFile uses.
            WorkerQueueManager.Instance.CheckUpJobs(0, 0, folderid, ItemType.File, ChangeType.Create, filepath, false,
                                                    canRetry, reasonFailure);
            lock (FileComparerMonitor.Instance.UploadingFiles)
            {
                FileComparerMonitor.Instance.UploadingFiles.Remove(filepath);
            }
        }

        /// <summary>
        /// Renames the remote file.
        /// </summary>
        public void RenameRemoteFile()
        {
            var containerId = (int)this.Job.ContainerId;
            var folderId = (int)this.Job.ParentId;
            var itemId = (int)this.Job.ItemId;
            // The new name is the last path segment of ActionDetails.
            var fileName = Path.GetFileName(this.Job.ActionDetails);
            Common.Log.WriteLog(string.Format("RenameRemoteFile to server started - {0}", itemId.ToString()));
            var document = database.DocumentRepository.GetByContainerIdAndId(containerId, itemId);
            if (document != null)
            {
                var userSettings = database.UserSettingRepository.GetActiveUserSetting();
                var container = database.ContainerRepository.GetById(document.ContainerId);
                // The source is the current name in the recorded folder. The destination is the
                // same folder with the new name.
                this.Job.SourcePath = Path.Combine(userSettings.LocalPath, container.ContainerName,
                                                          document.FolderRelativePath.Replace('\\', Path.DirectorySeparatorChar),
                                                          document.DocumentName);
                this.Job.DestinationPath = Path.Combine(userSettings.LocalPath,
                                                        container.ContainerName,
                                                        document.FolderRelativePath.Replace('\\', Path.DirectorySeparatorChar),
                                                        fileName);

                // The record is saved under the new name before the provider is asked to rename.
                document.DocumentName = fileName;
                try
                {
                    var userSettings1 = database.UserSettingRepository.GetActiveUserSetting();
                    database.DocumentRepository.Update(document);

                    if (!Provider.RenameDocument(containerId, (int)container.ContainerType, folderId, itemId,
                                          fileName))
                        throw new InvalidOperationException("Delete operation failed");
                }
                catch (PermissionDeniedException ex)
                {
                    // On PermissionDeniedException the local record is deleted, then the exception
                    // is logged and rethrown.
                    database.DocumentRepository.Delete(itemId);
                    Log.WriteLog(ex);
                    throw;
                }
                finally
                {
                    lock (FileComparerMonitor.Instance.RenamingItems)
                    {
                        // The key is the lower-cased ActionDetails, which holds the new path.
                        FileComparerMonitor.Instance.RenamingItems.Remove(this.Job.ActionDetails.ToLower());
                    }
                }
            }
            else
                throw new DoesNotExistException("File does not exists in local for cloud", itemId);

            Common.Log.WriteLog(string.Format("RenameRemoteFile to server ended - {0}", itemId.ToString()));
        }


        /// <summary>
        /// Moves the remote file.
        /// </summary>
        public void MoveRemoteFile()
        {
            var containerId = (int)this.Job.ContainerId;
            var folderId = (int)this.Job.ParentId;
            var itemId = (int)this.Job.ItemId;
            Common.Log.WriteLog(string.Format("move to server started - {0}", itemId.ToString()));
            var document = database.DocumentRepository.GetByContainerIdAndId(containerId, itemId);
            if (document != null)
            {
                var userSettings = database.UserSettingRepository.GetActiveUserSetting();
                var container = database.ContainerRepository.GetById(document.ContainerId);
                // The job's ParentId is treated as the destination folder, and the record takes
                // its relative paths from it.
                Folder destFolder = database.FolderRepository.GetByIdAndContainerId(folderId, containerId);
                this.Job.SourcePath = Path.Combine(userSettings.LocalPath, container.ContainerName,
                                                          document.FolderRelativePath.Replace('\\', Path.DirectorySeparatorChar),
                                                          document.DocumentName);
                // The destination path is taken directly from ActionDetails, not rebuilt from the
                // folder record.
                this.Job.DestinationPath = this.Job.ActionDetails;
                // These changes stay in memory until the provider confirms the move; the record is
                // saved only after that.
                document.FolderId = folderId;
                document.FolderRelativePath = destFolder.FolderRelativePath;
                document.FolderIdRelativePath = destFolder.FolderIdRelativePath;
                try
                {
                    // A false result throws, so the record is not saved with the new folder.
                    if (!Provider.MoveDocument(containerId, (int)container.ContainerType, folderId, itemId))
                        throw new InvalidOperationException("Delete operation failed");
                    database.DocumentRepository.Update(document);
                }
                catch (PermissionDeniedException ex)
                {
                    // On PermissionDeniedException the record is deleted locally, then the
                    // exception is logged and rethrown.
                    database.DocumentRepository.Delete(itemId);
                    Log.WriteLog(ex);
                    throw;
                }
                finally
                {
                    // Clears three collections: MovingItems by the lower-cased ActionDetails
                    // without a lock, DeletingItems by the lower-cased source path, and
                    // UploadingFiles by the destination path as given.
                    FileComparerMonitor.Instance.MovingItems.Remove(this.Job.ActionDetails.ToLower());
                    lock (FileComparerMonitor.Instance.DeletingItems)
                    {
                        FileComparerMonitor.Instance.DeletingItems.Remove(this.Job.SourcePath.ToLower());
                    }
                    lock (FileComparerMonitor.Instance.UploadingFiles)
                    {
                        FileComparerMonitor.Instance.UploadingFiles.Remove(this.Job.DestinationPath);
                    }
                }
            }
            else
                throw new DoesNotExistException("File does not exists in local for cloud", itemId);

            Common.Log.WriteLog(string.Format("move to server ended - {0}", itemId.ToString()));
        }
    }
}
