/*
 * A plain IContainerFolder with no constructor logic, filled through its setters.
 * CollaborationContainerFolderTree builds its tree nodes from it.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using System.Collections.Generic;
using sdkentities = JaldeRio.WebApi.sdk.Entities;
namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaFolder : IContainerFolder
	{
		public int ContainerFolderID { get; set; }
		public string FolderName { get; set; }
		public int ParentFolderID { get; set; }
		public int ChildFolderCount { get; set; }
		public int DocumentCount { get; set; }
		public int ContainerId { get; set; }
		public string PathName { get; set; }
		public string PathFolderID { get; set; }
		public bool? IsSynced { get; set; }
		public bool? IsNew { get; set; }
		public IEnumerable<IContainerFolder> ChildFolders { get; set; }
		public IErrorDetails ErrorInfo { get; set; }
		/// <summary>
		/// The setter is private and nothing in the class assigns it, so FolderType is always 0 on
		/// instances.
		/// </summary>
		public int FolderType { get; private set; }
		public bool IsSharedFolder { get; set; }
		public int UserRoleID { get; set; }
	}
}
