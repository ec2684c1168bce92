using System;

namespace PELDERIX.FileAPI
{
    /// <summary>
    /// Class which gets initializex with the event for file changes
    /// </summary>
    public class FileChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The users file
        /// </summary>
        public UserFile File { get; set; }
    }
}
