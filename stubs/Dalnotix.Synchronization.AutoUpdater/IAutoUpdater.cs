// Stand-in for Dalnotix.Synchronization.AutoUpdater.IAutoUpdater (outside assembly): the members the framework calls.
namespace Dalnotix.Synchronization.AutoUpdater
{
  /// <summary>
  /// Checks the update URL for a newer version of the application on a schedule.
  /// </summary>
  public interface IAutoUpdater
  {
    void ScheduleUpdate();

    void ChangeAutoUpdateUrl(string url);
  }
}
