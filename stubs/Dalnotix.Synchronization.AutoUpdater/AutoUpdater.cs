// Stand-in for Dalnotix.Synchronization.AutoUpdater.AutoUpdater (outside assembly): fetches the update URL on a
// schedule and reports what it finds; it installs nothing.
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;

namespace Dalnotix.Synchronization.AutoUpdater
{
  public sealed class AutoUpdater : IAutoUpdater
  {
    private const int DefaultIntervalInMinutes = 60;

    private readonly string _applicationName;
    private readonly int _intervalInMinutes;
    private string _url;
    private Timer _timer;

    /// <param name="applicationName">name of the application to update</param>
    /// <param name="url">where the update information is published</param>
    /// <param name="intervalInMinutes">minutes between two checks (-1: the default)</param>
    public AutoUpdater(string applicationName, string url, int intervalInMinutes)
    {
      _applicationName = applicationName;
      _url = url;
      _intervalInMinutes = intervalInMinutes > 0 ? intervalInMinutes : DefaultIntervalInMinutes;
    }

    /// <summary>
    /// starts the periodic check, the first one at once
    /// </summary>
    public void ScheduleUpdate()
    {
      TimeSpan interval = TimeSpan.FromMinutes(_intervalInMinutes);
      _timer = new Timer(o => checkForUpdate(), null, TimeSpan.Zero, interval);
    }

    public void ChangeAutoUpdateUrl(string url)
    {
      _url = url;
    }

    private void checkForUpdate()
    {
      string url = _url;
      if (string.IsNullOrEmpty(url))
      {
        return;
      }

      try
      {
        using (HttpClient client = new HttpClient())
        {
          string content = client.GetStringAsync(url).Result;
          Trace.TraceInformation("{0}: update information from {1}: {2}", _applicationName, url, content);
        }
      }
      catch (Exception ex)
      {
        Trace.TraceWarning("{0}: update check at {1} failed: {2}", _applicationName, url, ex.Message);
      }
    }
  }
}
