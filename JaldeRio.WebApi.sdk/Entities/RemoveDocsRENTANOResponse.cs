/*
 * Response reporting how many documents were deleted and which IDs failed.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class RemoveDocsRENTANOResponse : ResponseBase
    {
        public int DocumentsDeleted { get; set; }
        public List<string> FailedDocsId { get; set; }
        /// <summary>
        /// Internal setter: only this assembly can assign the array.
        /// </summary>
        public Document[] Documents { get; internal set; }

    }
}
