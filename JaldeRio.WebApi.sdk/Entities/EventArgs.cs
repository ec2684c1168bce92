/*
 * Event argument types for uploads: overall progress, a finished status, per-file start, progress,
 * completion and error, and folder creation. Most values are fixed by the constructor through
 * private setters, so handlers can read them but cannot change them. FileErrorEventArgs derives
 * from FileCompletedEventArgs, so a handler typed for the base class also receives error cases and
 * must check the runtime type to tell them apart.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Stored exactly as passed, so nothing here limits it to the range 0 to 100.
        /// </summary>
        public int Percentage { get; private set; }

        public ProgressEventArgs(int percentage)
        {
            this.Percentage = percentage;
        }
    }

    [System.Serializable]
    public class FinishedEventArgs : EventArgs
    {
        public UploadStatus Status { get; private set; }

        public FinishedEventArgs(UploadStatus status)
        {
            this.Status = status;
        }
    }

    [System.Serializable]
    public class FileCompletedEventArgs : EventArgs
    {
        public string FilePath { get; private set; }

        /// <summary>
        /// The only member with an internal setter, so SDK code can fill it in after construction,
        /// while the other values are fixed when the object is built.
        /// </summary>
        public string CompletedInfo { get; internal set; }

        public int FolderId { get; private set; }

        public int ProjectId { get; private set; }

        public long DocumentId { get; private set; }

        public int DocumentVersion { get; private set; }

        public long DocumentRevisionId { get; private set; }

        /// <summary>
        /// Note the order: projectid comes before folderId. documentRevisionId becomes 0 when the
        /// caller omits it.
        /// </summary>
        public FileCompletedEventArgs(string path, int projectid, int folderId, long documentId, int documentVersion, long documentRevisionId = 0)
        {
            this.ProjectId = projectid;
            this.FilePath = path;
            this.FolderId = folderId;
            this.DocumentId = documentId;
            this.DocumentVersion = documentVersion;
            this.DocumentRevisionId = documentRevisionId;
        }
    }

    [System.Serializable]
    public class FolderCreatedEventArgs : EventArgs
    {
        public int ParentFolderId { get; private set; }

        public string RelativePath { get; private set; }

        public int FolderId { get; private set; }

        /// <summary>
        /// Takes the parent id, then the new folder id, then the relative path, an order unlike the
        /// file events.
        /// </summary>
        public FolderCreatedEventArgs(int parentFolderId, int folderId, string relativePath)
        {
            this.ParentFolderId = parentFolderId;
            this.FolderId = folderId;
            this.RelativePath = relativePath;
        }
    }

    [System.Serializable]
    public class FileStartedEventArgs : EventArgs
    {
        public string FilePath { get; private set; }

        public int FolderId { get; private set; }


        public FileStartedEventArgs(string path, int folderId)
        {
            this.FilePath = path;
            this.FolderId = folderId;
        }
    }

    [System.Serializable]
    public class FileProgressEventArgs : EventArgs
    {
        public string FilePath { get; private set; }

        public int FolderId { get; private set; }

        public int ProjectId { get; private set; }

        public int Percentage { get; private set; }

        public FileProgressEventArgs(string path, int projectid, int folderId, int percentage)
        {
            this.ProjectId = projectid;
            this.FilePath = path;
            this.FolderId = folderId;
            this.Percentage = percentage;
        }
    }

    [System.Serializable]
    public class FileErrorEventArgs : FileCompletedEventArgs
    {
        public string Error { get; private set; }

        public FileErrorEventArgs(string path, int projectid, int folderId, long documentId, int documentVersion, long documentRevisionId, string errorMessage)
            : base(path, projectid, folderId, documentId, documentVersion, documentRevisionId)
        {
            this.Error = errorMessage;
        }

        /// <summary>
        /// Shorthand that chains to the full constructor with documentRevisionId fixed at 0,
        /// matching the base constructor's default.
        /// </summary>
        public FileErrorEventArgs(string path, int projectid, int folderId, long documentId, int documentVersion, string errorMessage)
            : this(path, projectid, folderId, documentId, documentVersion, 0, errorMessage)
        {
        }
    }
}
