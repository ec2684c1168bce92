/*
 * Job lifecycle states numbered from None as 0; aliases map other names onto them, so In_Progress
 * and Started both equal Processing.
 */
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
    Success,
    ErrorFinal,//failed for good: not retried
    Cancelled,

    ErrorRetriable = Failed,
    Waiting_In_Queue = Pending,
    Fetched = PreProcessing,
    Started = Processing,
    In_Progress = Processing,
    PostWork = Finishing,
    Completed = Success,
    Cancel = Cancelled,
  }
}
