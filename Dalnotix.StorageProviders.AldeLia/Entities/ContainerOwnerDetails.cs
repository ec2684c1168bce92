/*
 * Builds owner details from a ProjectInfo's ProjectOwner, joining first and last name with a
 * space.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using sdkentities = JaldeRio.WebApi.sdk.Entities;
namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class ContainerOwnerDetails : IContainerOwner
	{
		public ContainerOwnerDetails(sdkentities.ProjectInfo project)
		{
			// ProjectOwner must be non-null here, which AldeLiaContainer checks before calling. A
			// null first name still leaves the leading space, so null and "B" give " B".
			OwnerName = project.ProjectOwner.FirstName + " " + project.ProjectOwner.LastName;
			OwnerUserID = project.ProjectOwner.PWUserID;
			OwnerAccountID = project.ProjectOwner.PWAccountID;
		}
		public string OwnerName { get; set; }
		public int OwnerUserID { get; set; }
		public int OwnerAccountID { get; set; }
	}
}
