/*
 * Kind of item being downloaded; the numbers are not contiguous, jumping from zero to nine, so
 * stored values must be matched by number rather than by position, and Description holds the
 * display label.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum DownloadItemType
    {
        [Description("Document")]
        ProjectDocument = 0,

        [Description("Package")]
        DocumentPackage = 9,

        [Description("Album")]
        ProjectAlbum = 10,

        [Description("Album Image")]
        AlbumImage = 11,

        [Description("Project Folder")]
        ProjectFolder = 12,

        [Description("Photos Folder")]
        PhotosFolder = 13,
    }
}
