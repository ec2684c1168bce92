/*
 * Response for a page of photos with their attributes, keeping paging counters beside the list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class PhotoAttributesResponse : ResponseBase
    {
        /// <summary>
        /// Presets ViewMode so an instance built by a deserializer that omits ViewMode still holds
        /// Default rather than the enum's zero value.
        /// </summary>
        public PhotoAttributesResponse()
        {
            ViewMode = EditAttributeViewMode.Default;
        }

        public string EncryptedPINProjectID { get; set; }
        public string EncryptedParentAlbumID { get; set; }
        public string EncryptedUploadLogID { get; set; }
        public int TotalItemCount { get; set; }
        public int CurrentPageNumber { get; set; }
        public int PageSize { get; set; }
        public List<Photo> Photos { get; set; }
        public EditAttributeViewMode ViewMode { get; set; }
    }
}
