/*
 * Presents either an SDK Document or an SDK Image as one IContainerDocument, so callers handle
 * both through the same properties. Documents copy their revision, path and download data, while
 * images get fixed values in those fields.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using sdkentities = JaldeRio.WebApi.sdk.Entities;
namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaContainerDocument : IContainerDocument
	{
		public int ContainerFolderID { get; private set; }
		public int ContainerId { get; private set; }
		public int ContainerDocumentID { get; private set; }
		public string DocumentName { get; private set; }
		public string Filesize { get; private set; }
		public int RevisionNumber { get; private set; }
		public string PathName { get; private set; }
		public string PathFolderID { get; private set; }
		public string DownloadUrl { get; private set; }
		public int DocumentRevisionID { get; private set; }
		public int IsLatest { get; private set; }

		public string OriginalFileName { get; set; }
		public bool IsMarkupExists { get; set; }

		internal AldeLiaContainerDocument(sdkentities.Document document)
		{
			ContainerFolderID = document.ProjectFolderID;
			ContainerId = document.PINProjectID;
			ContainerDocumentID = document.ProjectDocumentID;
			// The shown name comes from ConvertedDocName, and the source file's own name is kept
			// separately in OriginalFileName.
			DocumentName = document.ConvertedDocName;
			Filesize = document.Filesize;
			RevisionNumber = document.RevisionNumber;
			PathName = document.PathName;
			PathFolderID = document.PathFolderID;
			DownloadUrl = document.DownLoadUrl;
			DocumentRevisionID = document.DocumentRevisionID;
			IsLatest = document.IsLatestSet;
			OriginalFileName = document.OriginalFileName;
		}

		/// <summary>
		/// Images carry no revisions here: RevisionNumber, DocumentRevisionID and IsLatest are all
		/// fixed at 1, and the album ID fills ContainerFolderID.
		/// </summary>
		internal AldeLiaContainerDocument(sdkentities.Image image)
		{
			ContainerFolderID = image.RENTANOProjectAlbumID;
			ContainerId = image.PINProjectID;
			ContainerDocumentID = image.RENTANOProjectAlbumImageID;
			// No separator is added between ImageName and OriginalExtension, so any dot must
			// already be part of the extension value.
			DocumentName = image.ImageName + image.OriginalExtension;
			Filesize = image.FileSize;
			RevisionNumber = 1;
			PathName = string.Empty;
			// For example, album ID 42 gives "42\", the same trailing-backslash form that album
			// folders use.
			PathFolderID = image.RENTANOProjectAlbumID + "\\";
			// DownloadUrl holds the literal "Image" rather than an address.
			DownloadUrl = "Image";
			DocumentRevisionID = 1;
			IsLatest = 1;
			IsMarkupExists = false;
		}
	}
}
