/*
 * Defines three serializable shapes for album listings: a generic item row, a custom property
 * value attached to an image, and a container grouping albums and images with their counts.
 * PhotoItem and Photo share the RENTANOProjectAlbumImageProperties list type, so property values
 * move between them without conversion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class PhotoItem
    {
        /// <summary>
        /// IDs here are strings, unlike the int IDs on Photo, so mapping between the two needs
        /// conversion.
        /// </summary>
        public string ItemID { get; set; }
        public string ContainerID { get; set; }
        public string ItemName { get; set; }
        public string ItemIndex { get; set; }
        public PhotoItemType ItemType { get; set; }
        public string ItemCreatedBy { get; set; }
        public string ThumbnailUrl { get; set; }
        public int StorageID { get; set; }
        public decimal FileSize { get; set; }
        public string ItemExtension { get; set; }
        public bool CanItemEdit { get; set; }
        public bool CanItemDelete { get; set; }
        public string EncyptedPINProjectID { get; set; }

        public double ItemLongitude { get; set; }
        public double ItemLatitude { get; set; }
        public string ItemLongitudeStr { get; set; }
        public string ItemLatitudeStr { get; set; }

        /// <summary>
        /// Plain stored strings, unlike Photo.CreateDateStr, so whoever builds the item must fill
        /// them.
        /// </summary>
        public string ItemCreateDateStr { get; set; }
        public string ItemCreateTimeStr { get; set; }

        public User ItemUserInfo { get; set; }

        public int ItemAlbumImageCount { get; set; }

        public List<RENTANOProjectAlbumImageProperties> ItemPhotoCustmPropts { get; set; }

        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
    }

    [Serializable]
    public class RENTANOProjectAlbumImageProperties
    {
        public int AlbumImagePropertyID { get; set; }

        public int AlbumImageID { get; set; }

        public int RENTANOProjectCustomPropertyID { get; set; }

        /// <summary>
        /// Held as text whatever the property's kind, so numeric or date values must be formatted
        /// and parsed by callers.
        /// </summary>
        public string Value { get; set; }

        public string PropertyName { get; set; }

        public string EncryptedAlbumImageID { get; set; }
    }

    [Serializable]
    public class ProjectAlbumItems
    {
        public IEnumerable<PhotosAlbum> Albums { get; set; }
        public IEnumerable<Photo> Images { get; set; }
        /// <summary>
        /// Separate counters, not taken from the sequences; nothing here keeps TotalItemCount equal
        /// to the image and album counts combined.
        /// </summary>
        public int TotalItemCount { get; set; }

        public int TotalImageCount { get; set; }
        public int TotalAlbumCount { get; set; }
    }
}
