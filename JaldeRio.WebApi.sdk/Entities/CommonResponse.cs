namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// The answer of a call that only succeeds or fails.
    /// </summary>
    public class CommonResponse : ResponseBase
    {
    }

    /// <summary>
    /// The answer of a call that returns a number.
    /// </summary>
    public class IntResponse : ResponseBase
    {
        /// <summary>
        /// The lowercase name is the property name callers and serializers see.
        /// </summary>
        public int value { get; set; }
    }

    /// <summary>
    /// Carries the import or export job the status answer refers to.
    /// </summary>
    public class MoveStatusResponse : ResponseBase
    {
        public ImportExportEntity entity { get; set; }
    }

    public class SaveAlertResponse : ResponseBase
    {
    }
}
