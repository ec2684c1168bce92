using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Mirrored from server side ProjectItemsOpt.cs
    /// </summary>
    [System.Serializable]
    public class ProjectItemsOpt
    { 
        /// <summary>
        /// Option-type lists. Either can be null when not filled.
        /// </summary>
        public IEnumerable<ProjectFolderOpt> Folders { get; set; }
        public IEnumerable<DocumentOpt> Documents { get; set; }
    }
}
