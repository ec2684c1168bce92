using System;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Monitor;
using Alphaleonis.Win32.Filesystem;
using Document = Dalnotix.Synchronization.Common.Models.Document;
using Folder = Dalnotix.Synchronization.Common.Models.Folder;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    public partial class RemoteFileHelper
    {
        /// <summary>
        /// Completes an upload (the provider's UploadSuccess): records the document in the database, then
        /// closes the upload job and lets the file be compared again.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="fileId">The document id on the server.</param>
        /// <param name="version">The version of the upload.</param>
        /// <param name="filePath">The uploaded local file.</param>
        public void ProcessUploadedFile(int containerId, int folderId, int fileId, int version, string filePath)
        {
            Log.WriteLog(string.Format("upload completed - {0}", fileId));
            try
            {
                Container container = database.ContainerRepository.GetById(containerId);
                if (container == null)
                {
                    // No container record means nothing is recorded. The finally block still
                    // closes the job and releases the path.
                    return;
                }

                // the revision number, as the change set of the server will tell it
                IContainerDocument remoteDocument = Provider.GetDocumentDetails(containerId, (int)container.ContainerType, fileId);
                // Folder id 0 is the container root, so no folder record is looked up or passed.
                Folder folder = folderId == 0 ? null : database.FolderRepository.GetByIdAndContainerId(folderId, containerId);
                Document document = database.DocumentRepository.GetByContainerIdAndId(containerId, fileId);
                bool isNew = document == null;
                if (isNew)
                {
                    document = new Document { DocumentId = fileId, ContainerId = containerId };
                }
                document.FolderId = folderId;
                document.DocumentName = Path.GetFileName(filePath);
                // The server's revision wins. The upload's own version is used only when the
                // server lookup returns null.
                document.RevisionNumber = remoteDocument != null ? remoteDocument.RevisionNumber : version;
                FileHelper fileHelper = new FileHelper();
                fileHelper.SaveSyncedDocument(document, isNew, folder, filePath);
                // Runs only after the document is saved. An exception in the save leaves older
                // conflicts and failures in place.
                fileHelper.DeleteConflictAndFailuresIfAny(containerId, fileId);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the caller is not told the record
                // failed. The job is still closed below.
                Log.WriteLog(ex, Severity.Error);
            }
            finally
            {
                // Runs whether or not recording succeeded, so the job is checked up and the path
                // released after both success and failure.
                WorkerQueueManager.Instance.CheckUpJobs(fileId, containerId, folderId, ItemType.File, ChangeType.Create, filePath);
                // Locks the set itself, the same object the other helpers lock before changing it.
                lock (FileComparerMonitor.Instance.UploadingFiles)
                {
                    FileComparerMonitor.Instance.UploadingFiles.Remove(filePath);
                }
            }
        }
    }
}
