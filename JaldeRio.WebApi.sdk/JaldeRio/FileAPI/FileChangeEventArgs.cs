using System;
using JaldeRio.FileAPI.Primitives;

namespace JaldeRio.FileAPI
{
    /// <summary>
    /// This class contains the event args related to File change event.
    /// </summary>
    public class FileChangeEventArgs:EventArgs
    {
        /// <summary>
        /// Gets or Sets the FileModel object.
        /// </summary>
        public UserFile File { get; set; }
    }
}
