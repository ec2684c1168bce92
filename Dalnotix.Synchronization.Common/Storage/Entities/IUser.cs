/*
 * Minimal user identity: a numeric id and a user name.
 */
namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IUser
  {
    int UserId { get; }
    string UserName { get; }
  }
}
