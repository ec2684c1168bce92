namespace Dalnotix.Synchronization.Helpers
{
    /// <summary>
    /// Selection states of a project or folder in the projects window (FolderViewModel.SelectionState).
    /// </summary>
    public static class Utility
    {
        /// <summary>some children selected</summary>
        public const int ModifiedSelectAll = 0;

        /// <summary>selected whole</summary>
        public const int SelectAll = 1;

        /// <summary>not selected</summary>
        public const int UnSelectAll = 2;
    }
}
