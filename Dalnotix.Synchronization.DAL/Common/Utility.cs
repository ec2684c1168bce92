namespace Dalnotix.Synchronization.DAL.Common
{
    public static class Utility
    {
        /// <summary>
        /// Escapes the single quotes of a value written inside a quoted SQL literal.
        /// </summary>
        public static string ReplaceSingleQuote(this string value)
        {
            // Doubling a quote keeps it literal inside '...'; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
