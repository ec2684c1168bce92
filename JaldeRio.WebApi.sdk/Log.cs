/*
 * Writes each message to two sinks: the buffered web log, tagged with the calling class and
 * method, and a log4net logger configured once from XML.
 */
using log4net;
using log4net.Config;
using System.Diagnostics;
namespace JaldeRio.WebApi.sdk
{
  public class Log
  {
    private static readonly log4net.ILog log;

    /// <summary>
    /// Runs once, on first use of Log, so XmlConfigurator.Configure loads the log4net settings from
    /// the application's configuration file a single time.
    /// </summary>
    static Log()
    {
      Log.log = log4net.LogManager.GetLogger(typeof(JaldeRio.WebApi.sdk.Log).ToString());
      XmlConfigurator.Configure();
    }

    public static void WriteLog(object message, Severity severity = Severity.Info)
    {
      StackTrace stackTrace = new StackTrace();
      // Frame 1 is the method that called WriteLog, and its class and method name the web log
      // entry.
      StackFrame frame = stackTrace.GetFrame(1);
      string className = frame.GetMethod().ReflectedType.Name;
      string operationName = frame.GetMethod().Name;
      Severity severity1 = severity;
      // Warn and Debug are filed as LogType.Info in the web log and Fatal as LogType.Error, while
      // log4net keeps the exact level; any other Severity value logs nothing.
      switch (severity1)
      {

        case Severity.Info:
          {
            // The message must be non-null, since ToString runs on it before either logger is
            // called.
            WebLogger.Instance.BufferedLog(message.ToString(), 0, string.Empty, LogType.Info, className + "_" + operationName, "", "");
            Log.log.Info(message);
            return;
          }
        case Severity.Warn:
          {
            WebLogger.Instance.BufferedLog(message.ToString(), 0, string.Empty, LogType.Info, className + "_" + operationName, "", "");
            Log.log.Warn(message);
            return;
          }
        case Severity.Debug:
          {
            WebLogger.Instance.BufferedLog(message.ToString(), 0, string.Empty, LogType.Info, className + "_" + operationName, "", "");
            Log.log.Debug(message);
            return;
          }
        case Severity.Error:
          {
            WebLogger.Instance.BufferedLog(message.ToString(), 0, string.Empty, LogType.Error, className + "_" + operationName, "", "");
            Log.log.Error(message);
            return;
          }
        case Severity.Fatal:
          {
            WebLogger.Instance.BufferedLog(message.ToString(), 0, string.Empty, LogType.Error, className + "_" + operationName, "", "");
            Log.log.Fatal(message);
            return;
          }
        default:
          {
            return;
          }
      }
    }
  }
}
