/*
 * Builds an IContainerFolder from either an SDK Folder or an SDK Album. Folder data is copied
 * directly. An album becomes a folder with zero counts, placed under a parent ID given by the
 * caller, with its path name rooted at the "Gallery" application setting.
 */
using System.Collections.Generic;
using System.Configuration;
using Dalnotix.Synchronization.Common.Storage.Entities;
using sdkentities = JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaContainerFolder : IContainerFolder
	{
		public int ContainerFolderID { get; set; }
		public string FolderName { get; set; }
		public int ParentFolderID { get; set; }
		public int ChildFolderCount { get; set; }
		public int DocumentCount { get; set; }
		public int ContainerId { get; set; }
		public string PathName { get; set; }
		public string PathFolderID { get; set; }
		/// <summary>
		/// Neither constructor sets IsSynced, IsNew, ChildFolders or ErrorInfo, so they start null.
		/// </summary>
		public bool? IsSynced { get; set; }
		public bool? IsNew { get; set; }
		public IEnumerable<IContainerFolder> ChildFolders { get; set; }
		public IErrorDetails ErrorInfo { get; set; }
		public int FolderType { get; private set; }
		public bool IsSharedFolder { get; set; }
		public int UserRoleID { get; set; }

		internal AldeLiaContainerFolder(sdkentities.Folder folder)
		{
			ContainerFolderID = folder.ProjectFolderID;
			FolderName = folder.FolderName;
			ParentFolderID = folder.ParentFolderID;
			ChildFolderCount = folder.ChildFolderCount;
			DocumentCount = folder.DocumentCount;
			ContainerId = folder.PINProjectID;
			PathName = folder.PathName;
			PathFolderID = folder.PathFolderID;
			FolderType = folder.FolderType;
			IsSharedFolder = folder.IsSharedFolder;
			UserRoleID = folder.UserRoleID;
		}

		/// <summary>
		/// The album gets no child or document counts here, so ChildFolderCount, DocumentCount and
		/// FolderType are all 0.
		/// </summary>
		internal AldeLiaContainerFolder(sdkentities.Album album, int folderid)
		{
			ContainerFolderID = album.RENTANOProjectAlbumID;
			FolderName = album.AlbumName;
			ParentFolderID = folderid;
			ChildFolderCount = 0;
			DocumentCount = 0;
			ContainerId = album.PINProjectID;
			// If the Gallery setting is missing, AppSettings returns null, which concatenates as
			// empty and gives "\" followed by the album name.
			PathName = ConfigurationManager.AppSettings["Gallery"] + "\\" + album.AlbumName;
			// For example, folderid 10 and album ID 42 give "10\42\".
			PathFolderID = folderid.ToString() + "\\" + album.RENTANOProjectAlbumID.ToString() + "\\";
			FolderType = 0;
		}
	}
}
