using System;
using System.Diagnostics;

namespace Dalnotix.Synchronization.Common
{
  /// <summary>
  /// Writes the application log through the trace listeners of the application.
  /// </summary>
  public static class Log
  {
    /// <param name="message">text or exception to log</param>
    /// <param name="severity">level of the entry</param>
    /// <param name="encrypt">true to write the text encrypted with <see cref="EncryptionKey.LOG"/> (it holds private data)</param>
    public static void WriteLog(object message, Severity severity = Severity.Info, bool encrypt = false)
    {
      // A null message logs an empty entry instead of failing.
      string text = message == null ? string.Empty : message.ToString();
      // Encryption happens before tracing, so listeners only see the encrypted text.
      if (encrypt)
        text = EncryptionHelper.AesEncryption(text, EncryptionKey.LOG);

      switch (severity)
      {
        // Fatal and Error both go out as trace errors; the bracketed level still tells them apart.
        case Severity.Fatal:
        case Severity.Error:
          Trace.TraceError("[{0}] {1}", severity, text);
          break;
        case Severity.Warn:
          Trace.TraceWarning("[{0}] {1}", severity, text);
          break;
        case Severity.Info:
          Trace.TraceInformation("[{0}] {1}", severity, text);
          break;
        // Debug and Verbose have no matching Trace call and are written with the level name as
        // category.
        default:
          Trace.WriteLine(text, severity.ToString());
          break;
      }
    }
  }
}
