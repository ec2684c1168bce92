/*
 * Runs a batch of file uploads with bounded concurrency and turns per-file changes into
 * collection-level events. AddRange subscribes to each file's Changed event. UploadFiles stores
 * the retry count, slot limit and header id, then calls StartNext, which moves Pending files to
 * Checking, runs their preparation hooks and starts an HttpFileUploader for each until bufferSize
 * files are Checking or Uploading. An uploader's finish, or an error or cancel reported through
 * File_Changed, calls StartNext again so the next pending file takes the freed slot.
 * CheckAllFinished raises AllFilesFinished once per batch when no file is still active, and
 * lockObject guards the list, the uploaders map and the finished flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.FileAPI
{
    /// <summary>
    /// The files of an upload: sends them to the upload handler a few at a time (one HttpFileUploader each),
    /// reports their progress and end, and cancels them on request.
    /// </summary>
    public class FileCollection : List<UserFile>
    {
        private readonly string initParams;
        /// <summary>
        /// Maps each started file to its uploader so that Cancel can stop a transfer already in
        /// flight; files that never reached an uploader are only marked.
        /// </summary>
        private readonly Dictionary<UserFile, HttpFileUploader> uploaders = new Dictionary<UserFile, HttpFileUploader>();
        private readonly object lockObject = new object();
        private int retryCount;
        /// <summary>
        /// Defaults to one concurrent upload; UploadFiles overwrites it and clamps it to at least
        /// 1, so StartNext never runs with zero slots.
        /// </summary>
        private int bufferSize = 1;
        private int headerId;
        /// <summary>
        /// Keeps AllFilesFinished from firing twice when several finish paths reach
        /// CheckAllFinished; AddRange clears it so that a new batch can fire the event again.
        /// </summary>
        private bool finishedRaised;

        public FileCollection(string initParams, int capacity)
            : base(capacity)
        {
            this.initParams = initParams;
        }

        public bool EventsInitialized { get; set; }

        public event EventHandler SingleFilePercentageChanged;
        public event EventHandler SingleFileUploadStarted;
        public event EventHandler SingleFileUploadFinished;
        public event EventHandler ErrorOccurred;
        public event EventHandler TotalPercentageChanged;
        public event EventHandler AllFilesFinished;

        public double BytesUploaded
        {
            get { lock (lockObject) { return this.Sum(f => f.DataUploaded); } }
        }

        public int Percentage
        {
            get
            {
                lock (lockObject)
                {
                    double size = this.Sum(f => f.FileSize);
                    // Integer percent of the total bytes, capped at 100: for example, 150 of 600
                    // bytes gives 25. An empty collection or a zero total size gives 0 instead of
                    // dividing by zero.
                    return size > 0 ? (int)Math.Min(100, this.Sum(f => f.DataUploaded) * 100 / size) : 0;
                }
            }
        }

        /// <summary>
        /// Hides List.AddRange so that each file gets the Changed subscription; a call made through
        /// a List&lt;UserFile&gt; reference reaches the base method instead, and the collection
        /// would then miss that file's progress and errors.
        /// </summary>
        public new void AddRange(IEnumerable<UserFile> files)
        {
            lock (lockObject)
            {
                foreach (UserFile file in files)
                {
                    file.Changed += File_Changed;
                    Add(file);
                }
                // New files mean the batch is no longer finished, so AllFilesFinished may fire
                // again.
                finishedRaised = false;
            }
        }

        /// <summary>
        /// Starts the pending files, at most bufferSize at a time.
        /// </summary>
        public void UploadFiles(int retryCount, int bufferSize, int headerId)
        {
            this.retryCount = retryCount;
            // A value of 0 or below becomes 1.
            this.bufferSize = Math.Max(1, bufferSize);
            this.headerId = headerId;
            // StartNext runs synchronously on the caller's thread, including each file's
            // PrepareUpload hooks, until the slots are full or nothing is pending.
            StartNext();
        }

        public void ProcessForceStop()
        {
            lock (lockObject)
            {
                // ToList fixes the set of files first, because each Cancel raises Changed, and
                // File_Changed then calls StartNext on this same thread while the re-entrant lock
                // is held.
                this.Where(f => !IsOver(f)).ToList().ForEach(Cancel);
            }
        }

        public void CancelFileUpload(string path)
        {
            lock (lockObject)
            {
                // Matches FilePath exactly; files that are already finished, failed or cancelled
                // are left alone.
                this.Where(f => f.FilePath == path && !IsOver(f)).ToList().ForEach(Cancel);
            }
        }

        public List<string> CancelFileUpload(int projectId)
        {
            return CancelWhere(f => f.ProjectId == projectId);
        }

        public string CancelUploadByToken(string fileToken)
        {
            // Returns the decoded name of the first cancelled file, or null when no unfinished
            // file has the token.
            return CancelWhere(f => f.FileGuidName == fileToken).FirstOrDefault();
        }

        public List<string> CancelUploadByToken(List<string> lstToken)
        {
            // lstToken must not be null, because Contains is called on it for each file.
            return CancelWhere(f => lstToken.Contains(f.FileGuidName));
        }

        public FileStatusInfo GetFileStatus(string fileToken)
        {
            lock (lockObject)
            {
                UserFile file = this.FirstOrDefault(f => f.FileGuidName == fileToken);
                // Returns null for an unknown token; otherwise it returns a snapshot of bytes,
                // percent and state taken at this moment.
                return file == null ? null : new FileStatusInfo { BytesUploaded = file.DataUploaded, Progress = file.Percentage, Status = file.State };
            }
        }

        public void RemoveFileByToken(string fileToken)
        {
            lock (lockObject)
            {
                // Removes every entry with the token from the list; this neither cancels a running
                // upload nor touches the uploaders map.
                RemoveAll(f => f.FileGuidName == fileToken);
            }
        }

        private List<string> CancelWhere(Func<UserFile, bool> match)
        {
            lock (lockObject)
            {
                // Only files not yet in an end state are cancelled and reported.
                List<UserFile> files = this.Where(f => match(f) && !IsOver(f)).ToList();
                files.ForEach(Cancel);
                // Names come back URL-decoded: "a%20b.pdf" becomes "a b.pdf".
                return files.Select(f => f.DecodedFileName).ToList();
            }
        }

        private void Cancel(UserFile file)
        {
            HttpFileUploader uploader;
            // IsDeleted is set before the state change so that handlers of Changed already see it.
            file.IsDeleted = true;
            if (uploaders.TryGetValue(file, out uploader))
            {
                // Only files already handed to an uploader have a transfer to stop; a Pending or
                // Checking file is just marked.
                uploader.CancelUpload();
            }
            // Moving to Cancel raises Changed, and File_Changed then calls StartNext to fill the
            // freed slot.
            file.SetErrorState(FileStates.Cancel);
        }

        private static bool IsOver(UserFile file)
        {
            // Finished, Error, Cancel and Deleted are end states; Pending, Checking and Uploading
            // count as active.
            return file.State == FileStates.Finished || file.State == FileStates.Error || file.State == FileStates.Cancel || file.State == FileStates.Deleted;
        }

        private void StartNext()
        {
            // The loop leaves by return when the slots are full or by break when nothing is
            // pending; only the break path reaches CheckAllFinished below.
            while (true)
            {
                UserFile file;
                lock (lockObject)
                {
                    // Checking counts toward the limit, so a file in preparation holds its slot.
                    // With bufferSize 2 and one file Uploading plus one Checking, the method
                    // returns here.
                    if (this.Count(f => f.State == FileStates.Checking || f.State == FileStates.Uploading) >= bufferSize)
                        return;
                    file = this.FirstOrDefault(f => f.State == FileStates.Pending);
                    if (file == null)
                        break;
                    // Claiming the file as Checking inside the lock stops a concurrent StartNext
                    // from picking the same file.
                    file.State = FileStates.Checking;
                }

                // The hooks run outside the lock; by their documented purpose they fill in
                // UploadServerLocation and IsSpaceAvailable.
                file.PrepareUpload();
                if (string.IsNullOrEmpty(file.UploadServerLocation) || !file.IsSpaceAvailable)
                {
                    // An error message a hook already set is kept. Otherwise a lack of space gives
                    // STORAGE_SPACE_EXHAUSTED, and space with no location gives BAD_REQUEST.
                    file.ErrorMessage = file.ErrorMessage ?? (file.IsSpaceAvailable ? PreUploadErrors.BAD_REQUEST : PreUploadErrors.STORAGE_SPACE_EXHAUSTED).ToString();
                    file.SetErrorState(FileStates.Error);
                    // SetErrorState raises Changed, so File_Changed reports the error and runs a
                    // nested StartNext before this loop rechecks the slots.
                    continue;
                }

                try
                {
                    // One segment covers the whole file, from byte 0 to FileSize truncated to
                    // long; the collection's current Count is passed in with headerId and
                    // retryCount.
                    var uploader = new HttpFileUploader(file, new UserFileSegment { SegmentIndex = 0, StartSegment = 0, EndSegment = (long)file.FileSize }, file.UploadHandlerName, Count, headerId, retryCount);
                    // Subscribed before StartUploadAsync so that a fast finish is not missed. The
                    // handler marks the file Finished, reports it, starts the next pending file
                    // and then checks whether the batch is done.
                    uploader.UploadFinished += (o, e) =>
                    {
                        // State is set directly rather than through SetErrorState, so no Changed
                        // event fires for a finish.
                        file.State = FileStates.Finished;
                        Raise(SingleFileUploadFinished, file);
                        StartNext();
                        CheckAllFinished();
                    };
                    lock (lockObject)
                    {
                        // The uploader is stored before the state becomes Uploading, so Cancel can
                        // find it as soon as the file counts as uploading.
                        uploaders[file] = uploader;
                        file.State = FileStates.Uploading;
                    }
                    Raise(SingleFileUploadStarted, file);
                    uploader.StartUploadAsync(initParams);
                }
                catch (Exception ex)
                {
                    // A failure while creating or starting the uploader marks the file Error, and
                    // the loop moves on to the next pending file.
                    file.ErrorMessage = ex.Message;
                    file.SetErrorState(FileStates.Error);
                }
            }

            // Reached only when nothing is pending, which covers batches whose files all failed
            // during preparation; with an empty list, All is true and AllFilesFinished fires at
            // once.
            CheckAllFinished();
        }

        private void File_Changed(object sender, EventArgs e)
        {
            UserFile file = (UserFile)sender;
            // Error and Cancel both free a slot, but only Error is reported to listeners.
            if (file.State == FileStates.Error)
            {
                Raise(ErrorOccurred, file);
                StartNext();
            }
            else if (file.State == FileStates.Cancel)
            {
                StartNext();
            }
            else
            {
                // Any other change, such as a new DataUploaded value, counts as progress for both
                // the file and the total.
                Raise(SingleFilePercentageChanged, file);
                if (TotalPercentageChanged != null)
                    TotalPercentageChanged(this, EventArgs.Empty);
            }
        }

        private void CheckAllFinished()
        {
            lock (lockObject)
            {
                if (finishedRaised || !this.All(IsOver))
                    return;
                // The flag is set under the lock, and the event is raised after leaving it.
                finishedRaised = true;
            }

            if (AllFilesFinished != null)
                AllFilesFinished(this, EventArgs.Empty);
        }

        private void Raise(EventHandler handler, UserFile file)
        {
            if (handler != null)
                handler(this, new FileChangeEventArgs { File = file });
        }
    }
}
