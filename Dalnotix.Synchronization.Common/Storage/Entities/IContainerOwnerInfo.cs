/*
 * Settable owner name, user id and account id for a container.
 */
namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IContainerOwner
  {
    string OwnerName { get; set; }

    int OwnerUserID { get; set; }

    int OwnerAccountID { get; set; }
  }
}
