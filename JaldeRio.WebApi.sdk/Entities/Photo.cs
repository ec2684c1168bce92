/*
 * Describes one album image and doubles as a response, since it derives from ResponseBase. Most
 * members are plain stored values; the two ...Str properties are computed from CreateDate on every
 * read and have no setter, so they cannot be assigned or bound from input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class Photo : ResponseBase
    {

        public int RENTANOProjectAlbumImageID { get; set; }

        public int PINProjectID { get; set; }

        public int RENTANOProjectAlbumID { get; set; }

        public string ImageName { get; set; }

        public DateTime ImageDate { get; set; }

        /// <summary>
        /// Numeric coordinates; LongitudeWithDir and LatitudeWithDir are separate strings that no
        /// code here derives from these, so both forms must be set together.
        /// </summary>
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string LongitudeWithDir { get; set; }

        public string LatitudeWithDir { get; set; }

        public int StorageID { get; set; }

        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        /// <summary>
        /// A decimal here, whereas Document and PunchAttachment keep file size as a string.
        /// </summary>
        public decimal FileSize { get; set; }
        public int OrdinalNum { get; set; }

        public int IsDeleted { get; set; }

        public int CreateBy { get; set; }

        public int ModifyBy { get; set; }

        public int ImageUploadLogID { get; set; }

        public PhotoUploadStatus UploadStatus { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime ModifyDate { get; set; }

        public User ModifiedBy { get; set; }

        public User CreatedBy { get; set; }

        public List<RENTANOProjectAlbumImageProperties> ImageAttributesValues { get; set; }


        public string EncryptedPINProjectID { get; set; }
        public string EncryptedRENTANOProjectAlbumID { get; set; }

        public PhotoType ImageType { get; set; }

        public string AnnotationName { get; set; }
        public int DocumentAnnotationID { get; set; }

        public string LargeThumbNailUrl { get; set; }
        public string SmallThumbNailUrl { get; set; }
        public string OriginalUrl { get; set; }

        public string EncryptedRENTANOProjectAlbumImageID { get; set; }
        public string EncryptedDocumentAnnotationID { get; set; }
        public string ImageIndex { get; set; }

        public ProjectExt ProjectExtension { get; set; }

        public string ProjectName { get; set; }


        public string CreateDateStr
        {
            // Formats as two-digit day, abbreviated month name and four-digit year; the month name
            // follows the current culture.
            get { return this.CreateDate.ToString("dd MMM yyyy"); }
        }

        public string CreateTimeStr
        {
            // Applies the pattern held in Constants.UITimeFormatPST to CreateDate exactly as
            // stored; no time-zone conversion is done here.
            get { return this.CreateDate.ToString(Constants.UITimeFormatPST); }
        }

        public string PathName { get; set; }

        public bool CanEdit { get; set; }
        public bool CanDelete { get; set; }
        public string DisplayFileSize { get; set; }
    }
}
