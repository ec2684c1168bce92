/*
 * Collects client log entries into one process-wide buffer and posts them as a JSON array to the
 * log resource through HttpHelper. Both public methods go through Add. Add drops the entry when
 * web logging is off or no log URI is set. Otherwise it appends the entry under a lock and takes a
 * copy of the buffer once it reaches twenty entries, or at once if the caller asked for an
 * immediate send. The copy is sent outside the lock, so other threads can keep adding while the
 * network call runs. A failed send is only traced as a warning, and the entries in that batch are
 * not kept.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Sends the client's call timings and log entries to the service's web log (WebLogUri + /Log) when
    /// Authenticator.SendWebLog is on: buffered entries go in batches, immediate ones at once with the buffer.
    /// </summary>
    public class WebLogger
    {
        /// <summary>
        /// Number of entries held before a send: the twentieth buffered entry posts all twenty
        /// together.
        /// </summary>
        private const int BufferSize = 20;
        private const string LogResource = "/Log";
        /// <summary>
        /// Created eagerly, and the constructor is private, so every caller shares this one
        /// instance and its one buffer.
        /// </summary>
        private static readonly WebLogger instance = new WebLogger();
        private readonly List<WebLogEntry> buffer = new List<WebLogEntry>();

        private WebLogger()
        {
        }

        public static WebLogger Instance
        {
            get { return instance; }
        }

        public void BufferedLog(string message, long elapsedMilliseconds, string endPoint, LogType logType, string source, string request, string response)
        {
            this.Add(message, elapsedMilliseconds, endPoint, logType, source, request, response, false);
        }

        public void ImmediateLog(string message, long elapsedMilliseconds, string endPoint, LogType logType, string source, string request, string response)
        {
            this.Add(message, elapsedMilliseconds, endPoint, logType, source, request, response, true);
        }

        /// <summary>
        /// An immediate call also flushes whatever is already buffered, so an immediate entry added
        /// while 5 are waiting posts a batch of 6.
        /// </summary>
        private void Add(string message, long elapsedMilliseconds, string endPoint, LogType logType, string source, string request, string response, bool immediate)
        {
            // This is checked before buffering, so entries logged while sending is disabled are
            // dropped, not held for later.
            if (!Authenticator.SendWebLog || Authenticator.CurrentHost == null || string.IsNullOrEmpty(Authenticator.CurrentHost.WebLogUri))
            {
                return;
            }

            List<WebLogEntry> batch = null;
            lock (this.buffer)
            {
                // UserId falls back to 0 when no user is signed in, and the time stamp records
                // when the entry was added, not when it is sent.
                this.buffer.Add(new WebLogEntry
                {
                    Message = message,
                    ElapsedMilliseconds = elapsedMilliseconds,
                    EndPoint = endPoint,
                    LogType = logType,
                    Source = source,
                    Request = request,
                    Response = response,
                    LogSource = LogSource.WIN_SYNC,
                    UserId = Authenticator.CurrentUser != null ? Authenticator.CurrentUser.PWUserID : 0,
                    LogTimeUtc = DateTime.UtcNow
                });
                if (immediate || this.buffer.Count >= BufferSize)
                {
                    // Copying and clearing inside the lock hands each entry to exactly one batch,
                    // even when several threads reach the limit together.
                    batch = new List<WebLogEntry>(this.buffer);
                    this.buffer.Clear();
                }
            }

            if (batch != null)
            {
                try
                {
                    string error;
                    // The returned object is only disposed, and neither it nor the error output is
                    // inspected; only an exception counts as a failure here.
                    using (new HttpHelper(1).InvokeLogService(LogResource, "POST", JsonConvert.SerializeObject(batch), null, null, out error))
                    {
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceWarning("WebLogger: sending the web log failed - " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Json.NET serializes each entry with these property names as the keys of one array
        /// element.
        /// </summary>
        private class WebLogEntry
        {
            public string Message { get; set; }
            public long ElapsedMilliseconds { get; set; }
            public string EndPoint { get; set; }
            public LogType LogType { get; set; }
            public string Source { get; set; }
            public string Request { get; set; }
            public string Response { get; set; }
            public LogSource LogSource { get; set; }
            public int UserId { get; set; }
            public DateTime LogTimeUtc { get; set; }
        }
    }
}
