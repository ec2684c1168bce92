namespace Dalnotix.Synchronization.Framework.Helpers
{
    using System.Collections.Generic;
    using System.Linq;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Framework.Common;

    /// <summary>
    /// The jobs that download the containers and folders selected for synchronization.
    /// </summary>
    public sealed partial class ContainerHelper
    {
        /// <summary>
        /// Starts the synchronization of a whole container: its row in the database and the job
        /// (NewContainerWorker) that downloads its folders and files.
        /// </summary>
        /// <param name="itemCount">Count of folders and documents of the container (for the progress).</param>
        /// <returns>Whether the job is queued.</returns>
        public bool SyncContainer(int containerId, int containerType, long ownerUserId, string containerName, string containerNumber, int itemCount, SelectionState state)
        {
            // Without an active user neither the row nor the job is created.
            User user = database.UserRepository.GetActiveUser();
            if (user == null)
            {
                return false;
            }

            Container local = database.ContainerRepository.GetById(containerId);
            if (local == null)
            {
                // A new container row gets the chosen state; an existing row only has its
                // selection state changed, all other columns kept.
                if (!CreateContainerDB(new SyncContainer(containerId, containerType, ownerUserId, containerName, containerNumber, null, null), user, state))
                {
                    return false;
                }
            }
            else
            {
                local.SelectionState = (long)state;
                database.ContainerRepository.Update(local);
            }

            // ActionDetails is "name|action|count". Example: name "Site A" with 12 items gives
            // "Site A|" + (int)SyncAction.None + "|12".
            bool result = createContainerJob(user, containerId, containerType,
                string.Format("{0}|{1}|{2}", containerName, (int)SyncAction.None, itemCount));
            // Raised whether or not the job was queued.
            EventManager.ContainerChanged(this, containerId, containerName);
            return result;
        }

        /// <summary>
        /// Queues the job (SelectiveContainerItemWorker) that downloads the folders of a container that the user selected;
        /// the folder list is then empty for the next container.
        /// </summary>
        private void CreateSelectiveSyncJob(User user, UserSetting setting, int containerId, IList<FolderInfo> folderList, int containerFolderCount)
        {
            Container container = database.ContainerRepository.GetById(containerId);
            // Each folder becomes "id:state:childFolders:documents". Example: folder 7, Full (1),
            // with 3 subfolders and 10 documents gives "7:1:3:10"; folders are joined with commas.
            var folders = folderList.Where(f => f.ContainerId == containerId)
                .Select(f => string.Format("{0}:{1}:{2}:{3}", f.FolderID, f.SelectionState, f.ChildFolderCount, f.DocumentCount));
            // Without a container row or selected folders of this container, no job is made.
            if (container != null && folders.Any())
            {
                createContainerJob(user, containerId, (int)container.ContainerType,
                    string.Format("{0}|{1}|{2}|{3}", container.ContainerName, (int)SyncAction.Selective, containerFolderCount, string.Join(",", folders)));
            }
            // Cleared even when no job is made, so folders of one container never reach the job of
            // the next one sharing the list.
            folderList.Clear();
        }

        private bool createContainerJob(User user, long containerId, long containerType, string actionDetails)
        {
            // The account mapping is done before the job is stored, so the uploads of the
            // container find their bucket.
            mapContainerToAccount((int)containerId);

            Job job = new Job
            {
                UserId = user.UserId,
                ContainerId = containerId,
                ContainerType = containerType,
                ItemId = containerId,
                ItemType = (long)ItemType.Container,
                ChangeType = (long)ChangeType.New,
                ChangeDirection = (long)ChangeDirection.Download,
                Status = (long)JobStatus.Waiting_In_Queue,
                ActionDetails = actionDetails
            };

            // The container status is changed through the callback handed to Create. A result of 0
            // or below means the job was not stored.
            if (database.JobRepository.Create(job, database.ContainerRepository.ChangeContainerStatus) <= 0)
            {
                Log.WriteLog(string.Format("Job for container {0} not queued: {1}", containerId, actionDetails), Severity.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The account and bucket that the uploads of the container go to (RemoteFileHelper.UploadFile), for a container
        /// selected after the sign in.
        /// </summary>
        private void mapContainerToAccount(int containerId)
        {
            var usersMappedToAccounts = SyncFrameworkInitializer.Framework == null ? null : SyncFrameworkInitializer.Framework.UsersMappedToAccounts;
            // Without the map, or with the container already mapped, no server call is made.
            if (usersMappedToAccounts == null || usersMappedToAccounts.ContainsKey(containerId))
            {
                return;
            }

            bool isUnAuthorized = false;
            int accountId = Provider.GetProjectAccountId(containerId, ref isUnAuthorized);
            // An unknown account or a denied request leaves the container unmapped; the next job
            // for it tries again.
            if (accountId <= 0 || isUnAuthorized)
            {
                return;
            }
            var s3Infos = Provider.GetS3InfoForAccount(accountId);
            if (s3Infos != null && s3Infos.Any())
            {
                // The first value is the bucket name and the second, when present, the root path;
                // a single value leaves the root path empty.
                usersMappedToAccounts[containerId] = new AccountBucketInfo(accountId, s3Infos[0].Value, s3Infos.Count > 1 ? s3Infos[1].Value : string.Empty);
            }
        }
    }
}
