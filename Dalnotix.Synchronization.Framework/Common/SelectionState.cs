namespace Dalnotix.Synchronization.Framework.Common
{
    /// <summary>
    /// How much of a container / folder the user selected for synchronization
    /// (stored in Containers.SelectionState and Folders.SelectionState; Full is SyncSelectionState.SYNCED)
    /// </summary>
    public enum SelectionState
    {
        None = 0,
        Full = 1,
        /// <summary>
        /// Partial: only some folders are selected. GetContainers reports any state other than Full
        /// as a null IsLocal.
        /// </summary>
        Partial = 2,
        Deleted = 3
    }
}
