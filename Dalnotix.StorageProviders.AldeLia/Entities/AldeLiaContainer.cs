/*
 * Wraps an SDK ProjectInfo as an IContainer, copying the project's name, number, ID, counts,
 * access settings and owner in the internal constructor. Identity and count properties are
 * read-only outside the class, while sync and access fields stay settable by callers.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using sdkentities = JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaContainer : IContainer
	{
		public string ContainerName { get; private set; }
		public string ContainerNumber { get; private set; }
		public int ContainerId { get; private set; }
		public int ContainerType { get; private set; }
		public bool IsArchived { get; private set; }
		public bool IsCabinet { get; private set; }
		public int? FolderCount { get; private set; }
		public int? DocumentCount { get; private set; }
		/// <summary>
		/// SyncStatus and IsLocal are not set by the constructor, so they start at 0 and null.
		/// </summary>
		public int SyncStatus { get; set; }
		public bool? IsLocal { get; set; }
		public int UserRoleID { get; set; }
		public int ShareAccessType { get; set; }
		public int AccessibilityType { get; set; }
		public int LatestDocumentFolderID { get; set; }
		public int IsPasswordValid { get; set; }
		public int IsGuestProject { get; set; }
		public bool IsLatestDocumentHidden { get; set; }
		public int IsPasswordProtected { get; set; }
		public IContainerOwner OwnerInfo { get; set; }

		internal AldeLiaContainer(sdkentities.ProjectInfo project)
		{
			ContainerName = project.ProjectName;
			ContainerNumber = project.ProjectNumber;
			ContainerId = project.PINProjectID;
			IsArchived = project.IsArchived;
			IsCabinet = project.IsCabinet;
			FolderCount = project.FolderCnt;
			DocumentCount = project.DocumentCnt;
			// ProjectExt may be null, and then AccessibilityType and IsPasswordProtected keep
			// their default of 0.
			if (project.ProjectExt != null)
				AccessibilityType = (int)project.ProjectExt.AccessibilityType;
			LatestDocumentFolderID = project.LatestDocFolderID;
			// Boolean project flags are stored as ints, 1 for true and 0 for false, and the same
			// applies to IsPasswordProtected below.
			IsGuestProject = project.IsGuestProject ? 1 : 0;
			IsLatestDocumentHidden = project.IsLatestDocumentHidden;
			UserRoleID = project.UserRoleID;
			ShareAccessType = (int)project.ShareAccessType;

			if (project.ProjectExt != null)
				IsPasswordProtected = project.ProjectExt.IsPasswordProtected ? 1 : 0;

			// OwnerInfo is built only when ProjectOwner is present, because ContainerOwnerDetails
			// reads its fields directly. Otherwise OwnerInfo stays null.
			if (project.ProjectOwner != null)
				OwnerInfo = new ContainerOwnerDetails(project);
		}
	}
}
