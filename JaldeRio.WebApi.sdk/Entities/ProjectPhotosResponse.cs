/*
 * Serializable photo responses. ProjectPhotosResponse holds one page of PhotoItem entries along
 * with paging, totals, sort settings and capability flags, and it derives ImageCount and
 * AlbumCount from those items each time they are read. PhotosAlbum, which is also a ResponseBase,
 * describes a single album with its project, parent, level, audit IDs and the matching User
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ProjectPhotosResponse : ResponseBase
    {

        public string EncryptedPINProjectID { get; set; }
        public string EncryptedParentAlbumID { get; set; }
        public List<PhotoItem> PhotoItems { get; set; }
        public ResponseStatus Status { get; set; }
        public int CurrentPageNumber { get; set; }
        public int PageSize { get; set; }
        /// <summary>
        /// TotalItemCount, TotalImageCount and TotalAlbumCount are assigned values, not computed
        /// ones, so they can differ from the per-page ImageCount and AlbumCount below.
        /// </summary>
        public int TotalItemCount { get; set; }
        public int TotalImageCount { get; set; }
        public int TotalAlbumCount { get; set; }
        /// <summary>
        /// Both counts are computed from PhotoItems with LINQ on every read. A null list gives 0,
        /// and a page holding 3 Image items and 2 Album items gives ImageCount 3 and AlbumCount 2.
        /// An item with any other ItemType counts in neither.
        /// </summary>
        public int ImageCount { get { if (PhotoItems == null) return 0; return PhotoItems.Count(i => i.ItemType == PhotoItemType.Image); } }
        public int AlbumCount { get { if (PhotoItems == null) return 0; return PhotoItems.Count(i => i.ItemType == PhotoItemType.Album); } }
        public string BreadCrumbString { get; set; }
        public bool isProjectRoleUpgreted { get; set; }
        public bool CanCreateAlbum { get; set; }
        public bool CanCreatePhoto { get; set; }
        public string sortBy { get; set; }
        public int sortOrder { get; set; }
    }

    [Serializable]
    public class PhotosAlbum: ResponseBase
    {
        public int RENTANOProjectAlbumID { get; set; }
        public int PINProjectID { get; set; }
        public int ParentAlbumID { get; set; }
        public string AlbumName { get; set; }
        public int LevelID { get; set; }
        public int IsDeleted { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        /// <summary>
        /// CreateBy and ModifyBy hold user IDs, while CreatedBy and ModifiedBy hold User objects,
        /// and each is assigned independently of the others.
        /// </summary>
        public int CreateBy { get; set; }
        public int ModifyBy { get; set; }
        public string OldAlbumName { get; set; }
        public int ImageCount { get; set; }
        public User CreatedBy { get; set; }
        public User ModifiedBy { get; set; }
        public string ProjectName { get; set; }
        public ProjectExt ProjectExtension { get; set; }
        public string PathName { get; set; }
         public int PerAlbumImageCount { get; set; }
    }
}
