/*
 * Holds the string keys under which sort, paging and start-row values are stored; the struct has
 * no instance fields, only constants, and SortExpr's key text is SortCondition, not its own name.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public struct DataContextKey
    {
        public const string SortExpr = "SortCondition";
        public const string SortDirection = "SortDirection";
        public const string PageSize = "PageSize";
        public const string CurrentPageIndex = "CurrentPageIndex";
        public const string StartRowIndex = "StartRowIndex";
    }
}
