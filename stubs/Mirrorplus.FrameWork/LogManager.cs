// Stand-in for the maker's logging framework Mirrorplus.FrameWork (also shipped as Cyvaro.FrameWork,
// one library under two names): LogManagement.LogManager.Trace and TraceCategoryType, the members the SDK calls.
using System.Diagnostics;

namespace Mirrorplus.FrameWork.LogManagement
{
    /// <summary>
    /// Categories a trace message is written under.
    /// </summary>
    public enum TraceCategoryType
    {
        General,
        Application,
        Error,
        ERROR,
        Exception,
        GeneralException,
        SERVICE_ERROR,
        Critical,
        Warning,
        Info,
        Information,
        INFORMATION,
        Debug,
        DEBUG,
        DebugLog,
        QA,
        WebApi,
        sdkRFI,
        DefaultCategory,
        Platform,
        Other
    }

    /// <summary>
    /// Writes trace messages to the listeners of System.Diagnostics.Trace.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Writes a message under its category, followed by its details.
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="category">The category (a TraceCategoryType, or the exception that is traced)</param>
        /// <param name="details">The details written after the message</param>
        public static void Trace(string message, object category = null, params object[] details)
        {
            if (details != null && details.Length > 0)
            {
                message += " :: " + string.Join(" :: ", details);
            }

            System.Diagnostics.Trace.WriteLine(message, (category ?? TraceCategoryType.General).ToString());
        }
    }
}
