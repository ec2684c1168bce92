/*
 * Sends the chunk client's log entries to a single log4net logger, with a Severity value choosing
 * the logger method. Log4net's configuration decides where they go and which levels it keeps.
 */
using log4net;

namespace ChunkClient
{
    /// <summary>
    /// Severity of a chunk client log entry.
    /// </summary>
    public enum Severity
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    /// <summary>
    /// Writes the chunk client's log entries through log4net.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// The logger is named after the Log class, so every entry appears under that one name,
        /// whichever class wrote it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Log));

        public static void WriteLog(object message, Severity severity = Severity.Info)
        {
            switch (severity)
            {
                case Severity.Debug:
                    log.Debug(message);
                    break;
                case Severity.Warn:
                    log.Warn(message);
                    break;
                case Severity.Error:
                    log.Error(message);
                    break;
                case Severity.Fatal:
                    log.Fatal(message);
                    break;
                // Info and any value outside the enum both land here.
                default:
                    log.Info(message);
                    break;
            }
        }
    }
}
