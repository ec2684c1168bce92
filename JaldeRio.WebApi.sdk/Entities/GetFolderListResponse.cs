using System;
using JaldeRio.WebApi.sdk.Entities;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetFolderListResponse : ResponseBase
    {
        /// <summary>
        /// Unlike PageRange, this has a public setter, so callers outside this assembly can replace
        /// it.
        /// </summary>
        public Folder[] folders { get; set; }

        /// <summary>
        /// Gets the pagerange
        /// </summary>
        public PageRange PageRange { get; internal set; }

        /// <summary>
        /// Gets or sets the total unpublish count
        /// </summary>
        public int TotalUnpublishCount { get; set; }
    }
   
   
}
