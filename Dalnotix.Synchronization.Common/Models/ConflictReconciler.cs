namespace Dalnotix.Synchronization.Common.Models
{
  public enum ConflictSettings
  {
    AskMe, 

    ReplaceWithServerVersion,//if server version is much later, this is preferred
    ReplaceWithLocalVersion,// overrriding existing item on server

    ReplaceWithServer = ReplaceWithServerVersion,
    /// <summary>
    /// KeepBoth has the same value as ReplaceWithLocalVersion, so code cannot tell them apart.
    /// </summary>
    KeepBoth = ReplaceWithLocalVersion,//the local file is uploaded as a new revision
  }
}
