namespace Dalnotix.Synchronization.Common.Models
{
  public enum ConflictReconciler
  {
    AskMe, 

    ReplaceWithServerVersion,//if server version is much later, this is preferred
    ReplaceWithLocalVersion,// overrriding existing item on server
  }
}
