using System;
using System.IO;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Exceptions;
using Dalnotix.Synchronization.Common.Extensions;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework.Common;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    /// <summary>
    /// Processor helper for the local file operations of the server changes: download, delete, rename and move of files.
    /// </summary>
    public class FileHelper : BaseHelper
    {
        /// <summary>
        /// Passes no job to the base. The methods that read Job need the constructor below.
        /// </summary>
        public FileHelper()
            : base(SyncFrameworkInitializer.Provider, null)
        {
        }

        public FileHelper(Job job)
            : base(SyncFrameworkInitializer.Provider, job)
        {
        }

        /// <summary>
        /// Records the local file as the synchronized version of the document: its folder paths and, when the file is there,
        /// its size, write time and hash (what the local change detection compares).
        /// </summary>
        internal void SaveSyncedDocument(Document document, bool isNew, Folder folder, string filePath)
        {
            // A null folder stands for the container root, so both relative paths become empty.
            document.FolderRelativePath = folder == null ? string.Empty : folder.FolderRelativePath;
            document.FolderIdRelativePath = folder == null ? string.Empty : folder.FolderIdRelativePath;
            // When the file is missing, size, sync time and hash keep the values they had on the
            // document.
            if (File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                document.DocumentSize = fileInfo.Length;
                document.DocumentLastSyncTime = fileInfo.LastWriteTimeUtc;
                // This hash is what DeleteLocalFile and DownloadFile compare against to tell
                // whether the local file changed since its synchronization.
                document.ItemHash = FileDirectoryPath.ComputeHash(filePath);
            }

            if (isNew)
            {
                database.DocumentRepository.Create(document);
            }
            else
            {
                database.DocumentRepository.Update(document);
            }
        }

        /// <summary>
        /// Removes the conflict and failure notifications of a document once it is in step with the server.
        /// </summary>
        public void DeleteConflictAndFailuresIfAny(long containerId, long documentId)
        {
            database.NotificationRepository.DeleteFailedAndConflictNotificationByContainerIDAndDocumentID(containerId, documentId);
        }

        /// <summary>
        /// Downloads the document of the job (ItemId) into its folder and records it in the database.
        /// </summary>
        /// <returns>true when the local file is the server's revision</returns>
        public bool DownloadFile()
        {
            // The ids are narrowed to int for the repository and provider calls.
            int containerId = (int)Job.ContainerId;
            int documentId = (int)Job.ItemId;
            Container container = database.ContainerRepository.GetById(containerId);
            if (container == null)
            {
                throw new DoesNotExistException("download", containerId);
            }

            IContainerDocument document = Provider.GetDocumentDetails(containerId, (int)container.ContainerType, documentId);
            if (document == null)
            {
                throw new ObjectNotPresentException("File does not exists in cloud for download", documentId);
            }
            if (document.DocumentName.HasInvalidFileNameCharacters())
            {
                throw new IOException(string.Format("Cannot download file {0} - Invalid characters in name", document.DocumentName));
            }

            // A ContainerFolderID of 0 is the root. Any other folder has to be synchronized here,
            // or the download fails.
            Folder folder = document.ContainerFolderID == 0 ? null : database.FolderRepository.GetByIdAndContainerId(document.ContainerFolderID, containerId);
            if (document.ContainerFolderID != 0 && folder == null)
            {
                throw new DoesNotExistException("Folder of the file is not synchronized", document.ContainerFolderID);
            }

            string filePath = LocalFolderHelper.GetLocalFolderPath(database, containerId, document.ContainerFolderID, document.DocumentName);
            // Set before the early returns, so the job carries the path even when nothing is
            // downloaded.
            Job.SourcePath = filePath;
            Document localDocument = database.DocumentRepository.GetByContainerIdAndId(containerId, documentId);
            // These early returns skip DeleteConflictAndFailuresIfAny, so existing notifications
            // stay.
            if (localDocument != null && localDocument.RevisionNumber == document.RevisionNumber && File.Exists(filePath))
            {
                // this revision is here already (e.g. the file was uploaded from here)
                return true;
            }
            if (localDocument == null && File.Exists(filePath) && database.JobRepository.IsPathExisting(filePath) != null)
            {
                // the file is being uploaded from here
                return true;
            }

            UserSetting setting = database.UserSettingRepository.GetActiveUserSetting();
            // The path stays in the update bucket for the whole write. The finally block takes it
            // out whether the download succeeds or fails.
            using (var taskRunner = getInternalFSActivityNotifier(containerId, filePath, FileSystemActivity.FileCreation))
            {
                AddToUpdateBucket(filePath, false);
                // The download goes to a temp file first. A failed download leaves the local file
                // as it was, because it is only moved aside after the download completes.
                string downloadPath = System.IO.Path.GetTempFileName();
                try
                {
                    string url = Provider.GetDownloadURL(containerId, (int)container.ContainerType, documentId, false, false);
                    Provider.DownloadFile(url, downloadPath, setting == null ? -1 : setting.DownloadLimit);

                    if (File.Exists(filePath))
                    {
                        bool serverVersionWins = setting != null && setting.Conflict == (long)ConflictSettings.ReplaceWithServerVersion;
                        // With no row, the local file is always kept as a copy. With a row, it is
                        // deleted when its hash still matches the synced one or when the server
                        // version wins.
                        if (localDocument == null || (!serverVersionWins && !string.Equals(localDocument.ItemHash, FileDirectoryPath.ComputeHash(filePath))))
                        {
                            // a local file that is not the synchronized version is kept as "Copy of", unless the user's conflict setting keeps the server version
                            keepLocalCopy(filePath);
                        }
                        else
                        {
                            File.Delete(filePath);
                        }
                    }
                    // The folder may not exist locally yet.
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    // The target name was freed just above, so the move does not collide with the
                    // old file.
                    File.Move(downloadPath, filePath);

                    // An existing row is reused, so its other fields are kept. Only a missing row
                    // is created.
                    Document item = localDocument ?? new Document();
                    item.DocumentId = documentId;
                    item.ContainerId = containerId;
                    item.FolderId = document.ContainerFolderID;
                    item.DocumentName = document.DocumentName;
                    item.RevisionNumber = document.RevisionNumber;
                    SaveSyncedDocument(item, localDocument == null, folder, filePath);
                }
                finally
                {
                    // The temp file is left over only when the move did not happen.
                    if (File.Exists(downloadPath))
                    {
                        File.Delete(downloadPath);
                    }
                    RemoveFromUpdateBucket(filePath);
                }
            }

            // Reached only after a successful download.
            DeleteConflictAndFailuresIfAny(containerId, documentId);
            return true;
        }

        /// <summary>
        /// Deletes the local file of the document of the job (ItemId) and its row; a file changed here since
        /// its synchronization is kept (it is uploaded as a new file then).
        /// </summary>
        public bool DeleteLocalFile()
        {
            Document document = database.DocumentRepository.GetByContainerIdAndId(Job.ContainerId, Job.ItemId);
            if (document == null)
            {
                throw new DoesNotExistException("delete", (int)Job.ItemId);
            }

            string filePath = LocalFolderHelper.GetLocalFolderPath(database, document.ContainerId, document.FolderId, document.DocumentName);
            Job.SourcePath = filePath;
            using (var taskRunner = getInternalFSActivityNotifier(document.ContainerId, filePath, FileSystemActivity.FileDeletion))
            {
                AddToUpdateBucket(filePath, false);
                try
                {
                    // Only an unchanged file is deleted. A changed file stays on disk, and its row
                    // is deleted anyway, so it has no row afterwards.
                    if (File.Exists(filePath) && string.Equals(document.ItemHash, FileDirectoryPath.ComputeHash(filePath)))
                    {
                        File.Delete(filePath);
                    }
                    database.DocumentRepository.Delete(document.ContainerId, document.DocumentId);
                }
                finally
                {
                    RemoveFromUpdateBucket(filePath);
                }
            }

            DeleteConflictAndFailuresIfAny(document.ContainerId, document.DocumentId);
            return true;
        }

        /// <summary>
        /// Renames the local file of the document of the job (ItemId) to the name in ActionDetails.
        /// </summary>
        public bool RenameLocalFile()
        {
            // ActionDetails holds the new file name.
            string newName = Job.ActionDetails;
            if (newName.HasInvalidFileNameCharacters())
            {
                throw new IOException(string.Format("Cannot rename file {0} - Invalid characters in name", newName));
            }

            Document document = database.DocumentRepository.GetByContainerIdAndId(Job.ContainerId, Job.ItemId);
            if (document == null)
            {
                throw new DoesNotExistException("rename", (int)Job.ItemId);
            }

            string sourcePath = LocalFolderHelper.GetLocalFolderPath(database, document.ContainerId, document.FolderId, document.DocumentName);
            string destinationPath = LocalFolderHelper.GetLocalFolderPath(database, document.ContainerId, document.FolderId, newName);
            moveLocalFile(document, sourcePath, destinationPath, FileSystemActivity.FileRenamed);

            // The row is renamed even when moveLocalFile skipped the move because the source file
            // was missing.
            document.DocumentName = newName;
            // Returns true only when the update changed a row.
            return database.DocumentRepository.Update(document) > 0;
        }

        /// <summary>
        /// Moves the local file of the document of the job (ItemId) into the folder ParentId. A file moved into a
        /// folder that is not synchronized here is deleted; one moved in from such a folder is downloaded.
        /// </summary>
        public bool MoveLocalFile()
        {
            Document document = database.DocumentRepository.GetByContainerIdAndId(Job.ContainerId, Job.ItemId);
            // Root (ParentId 0) is a valid destination only when the provider allows root-level
            // items.
            Folder destinationFolder = Job.ParentId == 0 ? null : database.FolderRepository.GetByIdAndContainerId(Job.ParentId, Job.ContainerId);
            if (destinationFolder == null && !(Job.ParentId == 0 && Provider.AllowRootLevelItems))
            {
                // The destination is not synchronized here. Without a row there is nothing to do;
                // otherwise the local copy goes through DeleteLocalFile, which keeps a changed
                // file.
                return document == null || DeleteLocalFile();
            }
            if (document == null)
            {
                // The file has no row but lands in a synchronized folder, so it is fetched from
                // the server.
                return DownloadFile();
            }

            string sourcePath = LocalFolderHelper.GetLocalFolderPath(database, document.ContainerId, document.FolderId, document.DocumentName);
            string destinationPath = LocalFolderHelper.GetLocalFolderPath(database, document.ContainerId, Job.ParentId, document.DocumentName);
            moveLocalFile(document, sourcePath, destinationPath, FileSystemActivity.FileMoved);

            // The folder fields are updated even when there was no local file to move.
            document.FolderId = Job.ParentId;
            document.FolderRelativePath = destinationFolder == null ? string.Empty : destinationFolder.FolderRelativePath;
            document.FolderIdRelativePath = destinationFolder == null ? string.Empty : destinationFolder.FolderIdRelativePath;
            return database.DocumentRepository.Update(document) > 0;
        }

        private void moveLocalFile(Document document, string sourcePath, string destinationPath, FileSystemActivity activity)
        {
            Job.SourcePath = sourcePath;
            Job.DestinationPath = destinationPath;
            // The comparison is ordinal and case-sensitive, so a rename that only changes case
            // still gets moved.
            if (sourcePath.Equals(destinationPath) || !File.Exists(sourcePath))
            {
                return;
            }

            using (var taskRunner = getInternalFSActivityNotifier(document.ContainerId, sourcePath, destinationPath, activity))
            {
                AddToUpdateBucket(sourcePath, false);
                AddToUpdateBucket(destinationPath, false);
                try
                {
                    // On a case-insensitive file system a case-only rename finds its own file at
                    // the destination. The ignore-case check keeps that file from being moved
                    // aside as a copy.
                    if (File.Exists(destinationPath) && !sourcePath.Equals(destinationPath, StringComparison.OrdinalIgnoreCase))
                    {
                        keepLocalCopy(destinationPath);
                    }
                    File.Move(sourcePath, destinationPath);
                    // Only the write time is refreshed, because a move does not change the size or
                    // the content hash.
                    document.DocumentLastSyncTime = new FileInfo(destinationPath).LastWriteTimeUtc;
                }
                finally
                {
                    RemoveFromUpdateBucket(sourcePath);
                    RemoveFromUpdateBucket(destinationPath);
                }
            }
        }

        /// <summary>
        /// Renames a local file out of the way by prefixing "Copy of" to its name.
        /// </summary>
        private static void keepLocalCopy(string filePath)
        {
            string folderPath = Path.GetDirectoryName(filePath);
            string fileName = Path.GetFileName(filePath);
            // For "a.txt" this tries "Copy of a.txt", then "Copy (1) of a.txt", "Copy (2) of
            // a.txt" and so on until a name is free.
            string copyPath = Path.Combine(folderPath, string.Format("Copy of {0}", fileName));
            int count = 0;
            while (File.Exists(copyPath))
            {
                count++;
                copyPath = Path.Combine(folderPath, string.Format("Copy ({0}) of {1}", count, fileName));
            }
            File.Move(filePath, copyPath);
        }
    }
}
