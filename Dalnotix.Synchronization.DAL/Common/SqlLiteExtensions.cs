using System;

namespace Dalnotix.Synchronization.DAL.Common
{
    public static class SqlLiteExtensions
    {
        //Our DB stores this as an ISO8601 string
        public static string ToSqlLiteDateTimeString(this DateTime datetime)
        {
            // Invariant culture keeps the separators fixed; no time zone conversion is done and
            // fractions of a second are dropped.
            return datetime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
