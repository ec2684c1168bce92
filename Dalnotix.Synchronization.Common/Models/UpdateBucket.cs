/*
 * Holds, for one file or folder path, the time of its last event, whether it is a folder, and a
 * count of events.
 */
using System;

namespace Dalnotix.Synchronization.Common.Models
{
    public class UpdateBucket
    {
        public UpdateBucket()
        {

        }
        public string FileItemPath { get; set; }
        public DateTime LastEventTime { get; set; }
        public Boolean IsFolder { get; set; }
        public long EventCount { get; set; }
    }
}
