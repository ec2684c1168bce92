namespace Dalnotix.Synchronization.Common.Models
{
  public enum JobStatus
  {
    None,
    Failed,
    Pending,
    PreProcessing,
    Processing,
    Paused,
    Finishing,
    Success
  }
}
