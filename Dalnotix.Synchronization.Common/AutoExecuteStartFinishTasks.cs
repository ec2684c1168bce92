using System;

namespace Dalnotix.Synchronization.Common
{
  /// <summary>
  /// Runs <c>start</c> when created and <c>stop</c> when disposed, e.g. <c>using (new AutoExecuteStartFinishTasks(() =&gt; IsBusy = true, () =&gt; IsBusy = false))</c>.
  /// </summary>
  public sealed class AutoExecuteStartFinishTasks : Disposable
  {
    private readonly Action _stop;

    public AutoExecuteStartFinishTasks(Action start, Action stop)
    {
      _stop = stop;
      // Either delegate may be null and is then skipped: start here, stop on cleanup.
      if (start != null)
        start();
    }

    protected override void doCleanup()
    {
      if (_stop != null)
        _stop();
    }
  }
}
