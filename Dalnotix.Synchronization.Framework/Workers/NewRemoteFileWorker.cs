using System.IO;
using System.Linq;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Uploads a file created or changed locally (ActionDetails: the local path; ItemId: the document, 0 for a new one).
    /// The upload runs in the background; its completion comes back through RemoteFileHelper.ProcessUploadedFile.
    /// </summary>
    public class NewRemoteFileWorker : BaseWorker, IWorker
    {
        public NewRemoteFileWorker(Job job, object extraParameters) : base(job, extraParameters) { }

        public bool CanDoWork()
        {
            // ItemId is not checked because it is 0 for a new document. Only the container and the
            // path are required.
            return CurrentJob.ContainerId > 0 && !string.IsNullOrEmpty(CurrentJob.ActionDetails);
        }

        public void DoWork()
        {
            //Update job first
            Success = startJob();

            if (Success)
            {
                // Only the part before the first '|' is the path. For example, "C:\a\b.txt|x"
                // gives "C:\a\b.txt", and a string without '|' is used whole.
                string filePath = CurrentJob.ActionDetails.Split('|')[0];

                // the ids of the upload, tracked so that a pause of the container can cancel it
                string token = SyncFrameworkInitializer.Provider.GetFileAndRevisionIds(1).FirstOrDefault();
                // When the provider returns no id, the upload still runs, untracked, with that
                // null or empty token.
                if (!string.IsNullOrEmpty(token))
                {
                    // The file's extension is appended. For example, token "abc" and file
                    // "report.pdf" give "abc.pdf".
                    token += Path.GetExtension(filePath);
                    var uploadTracker = ExtraParameters as IUploadTracker;
                    // Tracking happens only when the extra parameters implement IUploadTracker.
                    if (uploadTracker != null)
                    {
                        uploadTracker.Track(CurrentJob.ContainerId, CurrentJob, new UploadTokenForTracking(filePath, token));
                    }
                }

                // On a conflict the local version is always uploaded.
                new RemoteFileHelper(CurrentJob).UploadFile(filePath, ConflictAction.UploadLocalVersion, token);
            }
        }
    }
}
