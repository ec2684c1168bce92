/*
 * Builds SQL text in the SQLite dialect for user flags, job queue paging and notification paging,
 * formatting every value directly into the string.
 */
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using System.Linq;

namespace Dalnotix.Synchronization.DAL.Common
{
    /// <summary>
    /// this is for adjusting minor database compats across SQL vendors
    /// </summary>
    public static class DbCompatibilityHelper
    {
        public static string IsUserActive(User u)
        {
            return IsUserActive(u.IsActive);
        }

        /// <summary>
        /// Returns the flag as the text 1 or 0 for embedding in SQL.
        /// </summary>
        public static string IsUserActive(bool isActive)
        {
            return isActive ? "1" : "0";
        }

        /// <summary>
        /// LIMIT 0,n skips nothing and returns at most n rows of the given status, in no specified
        /// order.
        /// </summary>
        public static string GetSqlForFetchingTopNRowsFromJobQ(int jobStatus, int n)
        {
            return string.Format("SELECT * FROM jobqueue WHERE status={0} LIMIT 0,{1}",jobStatus , n);
        }

        /// <summary>
        /// pageSerialNo is 1-based: page 3 with pageSize 20 gives limit 20 offset 40. A null user
        /// is matched as userid 0, and newest rows come first.
        /// </summary>
        public static string GetSqlForRecentActivities(User user, int[] statusFlags, int pageSerialNo, int pageSize)
        {
            var userId = user != null ? user.UserId : 0;
            var statusString = string.Join(",", statusFlags);
            return string.Format("SELECT * FROM Notification WHERE status IN({0}) AND userid={1} ORDER BY createdate DESC limit {2} offset {3}", statusString, userId, pageSize, (pageSerialNo - 1) * pageSize);
        }

        public static string GetSqlForRecentActivities(User user, int status, int pageSerialNo, int pageSize)
        {
            var statusFlags = new[] { status };
            return GetSqlForRecentActivities(user, statusFlags, pageSerialNo, pageSize);
        }

        public static string GetSqlForNotificatioBackup(int limit, int skip)
        {
            // Selects status 0 or 3; ordering by NotificationId keeps pages stable across
            // successive limit and offset calls.
            return string.Format("select * from Notification where status=0 or status=3 ORDER BY NotificationId limit {0} offset {1}", limit, skip);
        }
    }
}
