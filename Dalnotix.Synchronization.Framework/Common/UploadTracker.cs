/*
 * Keeps, for each container id, the upload requests in progress, each tying a requestor job and a
 * start time to a local path and a server token. Track adds entries, and the lookup methods search
 * one container's entries by token, job id or path, returning the first match or a sentinel (-1,
 * null or DateTime.MinValue). CancelAll drops a container's entries and asks the storage provider
 * to cancel each token. It then marks the jobs whose cancellation succeeded as Cancelled and
 * removes their paths from the duplicate-download neutralizer. A FileUploadCompleted handler,
 * subscribed in the constructor and removed in cleanup, stops tracking a finished file by its
 * path.
 */
using System;
using System.Linq;
using System.Diagnostics;

using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Storage;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Storage.Entities;

using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.Framework.JobExecutors;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Common
{
    internal sealed class UploadTracker : Disposable, IUploadTracker
    {
        public UploadTracker(IStorageProvider provider, DuplicateDownloadJobNeutralizer duplicateDownloadJobNeutralizer)
        {
            _provider = provider;
            m_duplicateDownloadJobNeutralizer = duplicateDownloadJobNeutralizer;

            // The collection is given a function that builds a new token from an existing one
            // through the copy constructor.
            _uploadRequests = new ConcurrentMappedCollection<long, FileUploadRequestToken>(x => new FileUploadRequestToken(x));
            EventManager.FileUploadCompleted += onFileUploadCompleted;
        }

        /// <summary>
        /// A null result from the collection means nothing is tracked for the container; only a
        /// warning is logged and no cancellation is sent.
        /// </summary>
        public void CancelAll(long containerId)
        {
            var targets = _uploadRequests.GetDataElements(containerId);
            if (targets == null)
            {
                Trace.TraceWarning("No upload requests present for container Id:{0}, 'Cancel' not applicable!", containerId);
                return;
            }
            
            // The entries are removed before any cancellation is sent, so they leave tracking
            // whether or not the provider honours each cancel.
            _uploadRequests.Remove(containerId);
            Trace.TraceInformation("Sending Upload Cancellation request for {0}# of to Upload request tokens...", targets.Length);
            // Returns null rather than an empty array when no token was cancelled, which is why
            // the null checks below are needed.
            var successfulCancellations = sendCancelUploadRequest(targets);
            Trace.TraceInformation("Upload Cancellation done for {0} out of {1} # of Upload request tokens.", successfulCancellations == null ? 0 : successfulCancellations.Count(), targets.Length);

            // Only jobs whose tokens the provider accepted are marked Cancelled; the success flag
            // returned by the post-cancellation step is not used here.
            if (successfulCancellations != null && successfulCancellations.Length > 0)
            {
                performPostCancellationTasks(successfulCancellations);
            }

            // These job ids and tokens cover every target sent, not just the honoured ones, so the
            // log can be compared with the successful tokens.
            string sentJobIds = string.Join(",", targets.Select(x => x.RequestorJob.JobId));
            string sentTokens = string.Join(",", targets.Select(x => x.Token));
            string cancelResult = (successfulCancellations == null) ? "NULL" : string.Join(",", successfulCancellations.Select(x => x.Token));
            int honoured = successfulCancellations == null ? 0 : successfulCancellations.Length;
            Trace.TraceWarning("Upload Cancelled for container Id:{0}: # of requests:{1}; # of honoured requests:{2};", containerId, targets.Length, honoured);
            Trace.TraceWarning("Upload Cancelled for container Id:{0}, # of Tokens sent for Cancellation:{1}; Job IDs:{2}; Upload Cancellation Tokens:{3}; Successful Upload Cancellation Tokens:{4}.",
                containerId, targets.Length, sentJobIds, sentTokens, cancelResult);
        }

        /// <summary>
        /// The token info is wrapped in a FileUploadRequestToken stamped with the current UTC time,
        /// which GetExecutionStartTime later returns.
        /// </summary>
        public void Track(long containerId, Job uploadRequestorJob, IFileUploadTokenInfo tokenInfo)
        {
            _uploadRequests.Add(containerId, new FileUploadRequestToken(uploadRequestorJob, tokenInfo));
        }

        /// <summary>
        /// Tokens are matched with string.CompareTo equality, which compares by the current
        /// culture; the first match wins, and -1 means no container entry or no match.
        /// </summary>
        public long GetRequestorJobIdForUploadRequest(long containerId, string token)
        {
            if (!_uploadRequests.IsPresent(containerId))
                return -1;

            var target = _uploadRequests.GetDataElements(containerId, x => x.Token.CompareTo(token) == 0);
            if (target == null || target.Length < 1)
                return -1;
            return target[0].RequestorJob.JobId;
        }

        public string GetUploadRequestTokenForJob(long containerId, long jobId)
        {
            if (!_uploadRequests.IsPresent(containerId))
                return null;

            var target = _uploadRequests.GetDataElements(containerId, x => x.RequestorJob.JobId == jobId);
            if (target == null || target.Length < 1)
                return null;
            return target[0].Token;
        }

        /// <summary>
        /// Matches the requestor job's ActionDetails, not the stored Path, lowercasing both sides;
        /// path must not be null because ToLower is called on it.
        /// </summary>
        public string GetUploadRequestTokenForJob(long containerId, string path)
        {
            if (!_uploadRequests.IsPresent(containerId))
                return null;

            var target = _uploadRequests.GetDataElements(containerId, x => x.RequestorJob.ActionDetails.ToLower().Equals(path.ToLower()));
            if (target == null || target.Length < 1)
                return null;
            return target[0].Token;
        }

        /// <summary>
        /// DateTime.MinValue is the not-found sentinel; callers must check for it before using the
        /// value as a real start time.
        /// </summary>
        public DateTime GetExecutionStartTime(long containerId, long jobId)
        {
            if (!_uploadRequests.IsPresent(containerId))
                return DateTime.MinValue;

            var target = _uploadRequests.GetDataElements(containerId, x => x.RequestorJob.JobId == jobId);
            if (target == null || target.Length < 1)
                return DateTime.MinValue;
            return target[0].ExecutionStartTime;
        }
  
        /// <summary>
        /// Cancels one token at a time; a non-null, non-empty result from the provider counts as
        /// success.
        /// </summary>
        private FileUploadRequestToken[] sendCancelUploadRequest(FileUploadRequestToken[] tokens)
        {
            var successful = new System.Collections.Generic.List<FileUploadRequestToken>(tokens.Length);
            foreach (var tokenInfo in tokens)
            {
                var result = _provider.CancelUploadByToken(tokenInfo.Token);
                if (result != null && result.Length > 0)  // success
                    successful.Add(tokenInfo);
            }
            if (successful.Count <= 0)
                return null;
            return successful.ToArray();
        }
        
        /// <summary>
        /// Marks all cancelled jobs with one repository call, then drops each token's path from the
        /// neutralizer; returns true only when the updated row count equals the number of job ids.
        /// </summary>
        private bool performPostCancellationTasks(FileUploadRequestToken[] successfullyCancelledTokens)
        {
            IJobRepository repo = SyncFrameworkInitializer.DbHelper.JobRepository;
            var ids = successfullyCancelledTokens.Select(x=>x.RequestorJob.JobId).ToArray();
            int cancelled = repo.UpdateJobStatus(JobStatus.Cancelled, ids);
            foreach (var token in successfullyCancelledTokens)
                m_duplicateDownloadJobNeutralizer.RemoveJobForLocalPath(token.Path);
            return (ids.Length == cancelled);
        }

        /// <summary>
        /// Events whose arguments are not UploadCompletionEventArgs are ignored.
        /// </summary>
        private void onFileUploadCompleted(object source, EventArgs e)
        {
            var uploadCompletionEventArgs = e as UploadCompletionEventArgs;

            if (uploadCompletionEventArgs != null)
            {
                stopTracking(uploadCompletionEventArgs.ContainerId, uploadCompletionEventArgs.FolderId, uploadCompletionEventArgs.FileId,
                    uploadCompletionEventArgs.Version, uploadCompletionEventArgs.FilePath);
            }
        }

        /// <summary>
        /// The token is found through the path overload, so it matches on the job's ActionDetails.
        /// If a token is found, the file is removed through SyncFrameworkInitializer.Provider
        /// rather than the injected provider. Entries whose stored Path matches filePath
        /// case-insensitively are removed whether or not a token was found.
        /// </summary>
        private void stopTracking(int containerId, int folderId, int fileId, int version, string filePath)
        {
            string token = GetUploadRequestTokenForJob( containerId, filePath );
            if (token != null && !string.IsNullOrEmpty(token))
            {
                SyncFrameworkInitializer.Provider.RemoveUploadedFileByToken(token);
            }
           
            _uploadRequests.Remove(containerId, x => string.Compare(x.Path, filePath, true) == 0, true);
        }

        /// <summary>
        /// Unsubscribing stops the event source from calling into a disposed tracker.
        /// </summary>
        protected override void doCleanup()
        {
            EventManager.FileUploadCompleted -= onFileUploadCompleted;
            _uploadRequests.Clear();
        }

        /// <summary>
        /// Immutable record of one upload request: the path, the server token, the job that asked
        /// for it and when tracking began.
        /// </summary>
        private sealed class FileUploadRequestToken
        {
            public FileUploadRequestToken(Job uploadRequestorJob, IFileUploadTokenInfo tokenInfo)
                : this(uploadRequestorJob, tokenInfo.path, tokenInfo.filetoken) 
            {
            }

            /// <summary>
            /// A copy made this way gets a fresh ExecutionStartTime, because the chained
            /// constructor stamps the current UTC time instead of taking the source's.
            /// </summary>
            public FileUploadRequestToken(FileUploadRequestToken tokenInfo)
                : this(tokenInfo.RequestorJob, tokenInfo.Path, tokenInfo.Token)
            {
            }

            public FileUploadRequestToken(Job uploadRequestorJob, string path, string token)
            {
                _path = path;
                _token = token;
                _uploadRequestorJob = uploadRequestorJob;
                _executionstart = DateTime.UtcNow;
            }

            public string Path { get { return _path; } }
            public string Token { get { return _token; } }
            public Job RequestorJob { get { return _uploadRequestorJob; } }
            public DateTime ExecutionStartTime { get { return _executionstart; } }

            readonly string _path;
            readonly string _token;
            readonly Job _uploadRequestorJob;
            readonly DateTime _executionstart;
        }

        readonly DuplicateDownloadJobNeutralizer m_duplicateDownloadJobNeutralizer;
        /// <summary>
        /// Keyed by container id; each key holds the tokens of that container's pending uploads.
        /// </summary>
        readonly ConcurrentMappedCollection<long, FileUploadRequestToken> _uploadRequests;
        readonly IStorageProvider _provider;
    }

}
