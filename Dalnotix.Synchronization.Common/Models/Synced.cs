/*
 * Records the shell sync status of a path for a given job and container. The Job-based constructor
 * takes only the job's JobId and ContainerId and stores the ShellSyncStatus as its numeric value.
 * ToString returns the path.
 */
namespace Dalnotix.Synchronization.Common.Models
{
    public class Synced
    {
        public long JobId { get; set; }
        public long ContainerId { get; set; }
        public string Path { get; set; }
        public long SyncStatus { get; set; }
        public override string ToString()
        {
            return Path.ToString();
        }

        public Synced()
        {

        }
        public Synced(Job j, ShellSyncStatus status, string path)
	    {
            this.JobId = j.JobId;
            this.ContainerId = j.ContainerId;
            this.SyncStatus = (long)status;
            this.Path = path;
	    }

        public Synced(Synced s)
        {
            this.JobId = s.JobId;
            this.ContainerId = s.ContainerId;
            this.SyncStatus = s.SyncStatus;
            this.Path = s.Path;
        }
    }
}
