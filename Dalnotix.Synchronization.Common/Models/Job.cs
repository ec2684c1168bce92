/*
 * Describes one unit of synchronization work: the user, container and item it touches, the kind of
 * change, its direction and status, source and destination paths, and a retry count, alongside a
 * MAX_RETRY_COUNT constant of 3. New jobs start with status -1, direction None and a UTC creation
 * time. The copy constructor clones a job field by field.
 */
using System;

namespace Dalnotix.Synchronization.Common.Models
{
    public sealed class Job
    {
        public const int MAX_RETRY_COUNT = 3;

        public Job() 
        {
            // Status starts at -1 rather than 0, so a freshly created job never matches a status
            // value of 0.
            _status = -1;
            _syncDirection = SyncDirection.None;
            this.CreateDate = DateTime.UtcNow;
        }

        /// <summary>
        /// CreateDate is copied rather than reset, so the clone keeps the original job's creation
        /// time.
        /// </summary>
        public Job(Job j)
        {
            this.JobId = j.JobId;
            this.UserId = j.UserId;
            this.ContainerId = j.ContainerId;
            this.ContainerType = j.ContainerType;
            this.RootFolderId = j.RootFolderId;
            this.ParentId = j.ParentId;
            this.ItemId = j.ItemId;
            this.ItemType = j.ItemType;
            this.ChangeType = j.ChangeType;
            this.Status = j.Status;
            this.ChangeDirection = j.ChangeDirection;
            this.Cancelled = j.Cancelled;
            this.IsAsync = j.IsAsync;
            this.ActionDetails = j.ActionDetails;
            this.SourcePath = j.SourcePath;
            this.DestinationPath = j.DestinationPath;
            this.CreateDate = j.CreateDate;
            this.RetryCount = j.RetryCount;
        }

        private long _status;
        private SyncDirection _syncDirection;

        public long JobId { get; set; }
        public long UserId { get; set; }
        public long ContainerId { get; set; }
        public long ContainerType { get; set; }
        public long RootFolderId { get; set; }
        public long ParentId { get; set; }
        public long ItemId { get; set; }
        public long ItemType { get; set; }
        public string Resolution { get; set; }
        public long ChangeType { get; set; }
        public long Status { get { return _status; } set { _status = value; } }
        /// <summary>
        /// Direction is stored as a SyncDirection enum and exposed as a long. The setter casts the
        /// long to int and then to the enum, and the getter returns the enum's numeric value, so
        /// SyncDirection.Remote round-trips to its own number.
        /// </summary>
        public long ChangeDirection { get { return (int)_syncDirection; } set { _syncDirection = (SyncDirection)((int)value); } }
        public bool Cancelled { get; set; }
        public bool IsAsync { get; set; }
        public string ActionDetails { get; set; }
        public string SourcePath { get; set; }
        public string DestinationPath { get; set; }
        public DateTime CreateDate { get; set; }
        public long RetryCount { get; set; }
    }
}
