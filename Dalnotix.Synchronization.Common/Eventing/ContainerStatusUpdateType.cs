/*
 * Kinds of container status update; PauseResume shares JobExecState's value.
 */
namespace Dalnotix.Synchronization.Common.Eventing
{
  public enum ContainerStatusUpdateType
  {
    None,
    SyncStatus,
    JobExecState,
    ContainerNameChanged,

    PauseResume = JobExecState
  }
}
