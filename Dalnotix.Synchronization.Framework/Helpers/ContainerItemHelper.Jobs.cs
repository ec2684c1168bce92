/*
 * Turns server documents into queued download jobs, one per document whose container is known
 * locally, each carrying the target local path and the revision to fetch; conflict resolution uses
 * it to fetch the server version.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Alphaleonis.Win32.Filesystem;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    public partial class ContainerItemHelper
    {
        /// <summary>
        /// Queues a download job (NewLocalFileWorker) per document; ActionDetails is "local path|download path|revision number".
        /// </summary>
        /// <param name="documents">Documents of the server to download.</param>
        public void CreateDownloadJobs(IList<IContainerDocument> documents)
        {
            User user = database.UserRepository.GetActiveUser();
            UserSetting setting = database.UserSettingRepository.GetActiveUserSetting();
            // Without an active user or setting there is no owner and no sync root, so the whole
            // batch is dropped.
            if (user == null || setting == null)
            {
                return;
            }

            foreach (IContainerDocument document in documents)
            {
                Container container = database.ContainerRepository.GetById(document.ContainerId);
                // The local path needs the container's folder name, so documents of unknown
                // containers are skipped.
                if (container == null)
                {
                    continue;
                }

                // Example: root C:\Sync, container P1, PathName "Design >> Drawings" and a.pdf
                // give C:\Sync\P1\Design\Drawings\a.pdf; a null PathName puts the file straight in
                // the container folder.
                string filePath = Path.Combine(setting.LocalPath, container.ContainerName,
                    (document.PathName ?? string.Empty).Replace(" >> ", Path.DirectorySeparatorChar.ToString()), document.DocumentName);
                long rootFolderId;
                // For "12>34" the root folder is 12; a missing or unparsable value leaves 0.
                long.TryParse((document.PathFolderID ?? string.Empty).Split('>')[0], out rootFolderId);

                Job job = new Job
                {
                    UserId = user.UserId,
                    ContainerId = container.ContainerId,
                    ContainerType = container.ContainerType,
                    RootFolderId = rootFolderId,
                    ParentId = document.ContainerFolderID,
                    ItemId = document.ContainerDocumentID,
                    ItemType = (long)ItemType.File,
                    ChangeType = (long)ChangeType.New,
                    ChangeDirection = (long)ChangeDirection.Download,
                    Status = (long)JobStatus.Waiting_In_Queue,
                    ActionDetails = string.Format("{0}|{0}|{1}", filePath, document.RevisionNumber)
                };

                // A failed create is only logged, so the remaining documents are still queued.
                if (database.JobRepository.Create(job, database.ContainerRepository.ChangeContainerStatus) <= 0)
                {
                    Log.WriteLog(string.Format("Download job not queued for document {0}", document.ContainerDocumentID), Severity.Warning);
                }
            }
        }
    }
}
