using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Mirrored from server side ProjectFolderOpt.cs
    /// </summary>
    [Serializable]
    public class ProjectFolderOpt 
    {
        /// <summary>
        /// Gets or sets the project folder Id
        /// </summary>
        public int ProjectFolderID { get; set; }

        /// <summary>
        /// Gets or sets the project folder Name
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// Gets or sets the parent folder Id
        /// </summary>
        public Nullable<int> ParentFolderID { get; set; }

        /// <summary>
        /// Gets or sets the Level Id
        /// </summary>
        public int LevelID { get; set; }

        /// <summary>
        /// Gets or sets the IncludeInLatestSet flag for Bill of materials
        /// </summary>
        public bool IncludeInLatestSet { get; set; }

        /// <summary>
        /// Gets or sets the virtual status of the folder
        /// </summary>
        public bool IsVirtualFolder { get; set; }

        /// <summary>
        /// Gets or sets the folder type
        /// </summary>
        public short FolderType { get; set; }

        /// <summary>
        /// Gets or sets the shared status
        /// </summary>
        public int IsShared { get; set; }

        /// <summary>
        /// Gets or sets the Item Type
        /// </summary>
        public int ItemType { get; set; }

    }
}
