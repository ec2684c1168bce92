/*
 * Holds one synchronized container's id, type, sync status, selection state, blocked and paused
 * flags and user id as long values, plus a name and a number whose setters trim their input. The
 * copy constructor assigns through those setters, so copied text is trimmed again, and ToString
 * yields only the numeric id.
 */
using System;


namespace Dalnotix.Synchronization.Common.Models
{
    public class Container
    {
        public Container()
        {

        }
        /// <summary>
        /// Copies field by field. The strings are shared references, which is harmless because .NET
        /// strings are immutable.
        /// </summary>
        public Container(Container container)
        {
            this.ContainerId = container.ContainerId;
            this.ContainerType = container.ContainerType;
            this.ContainerName = container.ContainerName;
            this.ContainerNumber = container.ContainerNumber;
            this.ContainerLastSyncContext = container.ContainerLastSyncContext;
            this.SyncStatus = container.SyncStatus;
            this.SelectionState = container.SelectionState;
            this.IsBlocked = container.IsBlocked;
            this.IsJobExecPaused = container.IsJobExecPaused;
            this.UserId = container.UserId;            
        }

        public long ContainerId { get; set; }
        public long ContainerType { get; set; }

        private string _containerName;
        public string ContainerName
        {
            get { return _containerName; }
            // Trims surrounding whitespace but keeps null, so "  Plans " is stored as "Plans" and
            // null stays null.
            set { _containerName = value == null ? null : value.Trim(); }
        }

        private string _containerNumber;
        public string ContainerNumber
        {
            get { return _containerNumber; }
            set
            {
                // Unlike ContainerName, null becomes an empty string, so once the number has been
                // assigned the getter never returns null. Before any assignment the backing field
                // is still null.
                if(value==null)
                    _containerNumber = "";
                else 
                _containerNumber = value.Trim();
            }
        }

        public string ContainerLastSyncContext { get; set; }
        
        public long SyncStatus { get; set; }
        
        public long SelectionState { get; set; }

        public long IsBlocked { get; set; }
        public long IsJobExecPaused { get; set; }
        public long UserId { get; set; }
        public override string ToString()
        {
            return ContainerId.ToString();
        }
    }
}
