/*
 * Holds the five Int64 values at the start of the icon overlay shared memory: a server-ready flag,
 * the sizes of the question and answer segments, and counters of all and of successful requests.
 * ToString formats them for logs.
 */
namespace Dalnotix.Synchronization.Common.SharedMemory
{
  /// <summary>
  /// Header segment of the icon overlay shared memory
  /// </summary>
  internal sealed class SharedDataHeader
  {
    /// <summary>
    /// five Int64 fields
    /// </summary>
    public const long SizeInBytes = 5 * sizeof(long);

    public long IsServerReady { get; set; }
    public long SegmentSizeQuestions { get; set; }
    public long SegmentSizeAnswers { get; set; }
    public long CountOfAllRequests { get; set; }
    public long CountOfSuccessfulRequests { get; set; }

    public override string ToString()
    {
      return string.Format("[IsServerReady:{0}, SegmentSizeQuestions:{1}, SegmentSizeAnswers:{2}, CountOfAllRequests:{3}, CountOfSuccessfulRequests:{4}]",
        IsServerReady, SegmentSizeQuestions, SegmentSizeAnswers, CountOfAllRequests, CountOfSuccessfulRequests);
    }
  }
}
