using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.OnContainerNameSet: the provider's terms for a container
  /// </summary>
  public class ContainerNameSetEventArgs : EventArgs
  {
    /// <summary>
    /// Both forms come from the caller; neither is checked or derived from the other.
    /// </summary>
    public ContainerNameSetEventArgs(string containerName, string containerNamePlural)
    {
      ContainerName = containerName;
      ContainerNamePlural = containerNamePlural;
    }

    public string ContainerName { get; private set; }
    public string ContainerNamePlural { get; private set; }
  }
}
