namespace JaldeRio.FileAPI
{
    /// <summary>
    /// What a file processor is fed with (FeedFileInfo).
    /// </summary>
    public interface IFeedContract
    {
    }

    /// <summary>
    /// How far a fed file is processed.
    /// </summary>
    public enum ProcessFileStatus
    {
    }
}
