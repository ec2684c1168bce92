/*
 * Object kinds from None (zero) through AccountManagement, with no aliases.
 */
namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public enum ObjectType
  {
    None,
    Team,
    TeamMember,
    Folder,
    File,
    Cabinet,
    Account,
    User,
    AccountManagement,
  }
}
