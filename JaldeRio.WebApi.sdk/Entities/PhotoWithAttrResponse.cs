/*
 * Response wrapping a list of photos.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class PhotoWithAttrResponse : ResponseBase
    {
        /// <summary>
        /// Starts with an empty list so callers can add or iterate without a null check.
        /// </summary>
        public PhotoWithAttrResponse()
        {
            Photos = new List<Photo>();
        }

        public List<Photo> Photos { get; set; }
    }
}
