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
        Error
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
        /// <param name="category">The category</param>
        /// <param name="details">The details written after the message</param>
        public static void Trace(string message, TraceCategoryType category = TraceCategoryType.General, params object[] details)
        {
            if (details != null && details.Length > 0)
            {
                message += " :: " + string.Join(" :: ", details);
            }

            System.Diagnostics.Trace.WriteLine(message, category.ToString());
        }
    }
}
