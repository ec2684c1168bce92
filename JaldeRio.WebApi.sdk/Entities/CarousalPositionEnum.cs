namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Where a revision stands in the viewer's carousel, from the left to the right.
    /// </summary>
    public enum CarousalPositionEnum
    {
        /// <summary>
        /// Values rise from left to right, so positions can be compared by number.
        /// </summary>
        leftOut = 0,
        prev = 1,
        current = 2,
        next = 3,
        rightOut = 4
    }
}
