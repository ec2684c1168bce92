namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  /// <summary>
  /// Both members are settable, unlike most of the entity interfaces alongside it.
  /// </summary>
  public interface IPermissionOnObject
  {
    //object id
    int ObjectID { get; set; }

    //All permission on given object
    Permission permission { get; set; }
  }
}
