/*
 * Turns an icon overlay question into one separator-delimited text line and back, so it can pass
 * through shared memory as ISharedMemoryData; IOvlAnswer builds on both methods.
 */
using System;
using System.Globalization;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
  /// <summary>
  /// A question of the shell extension: the icon overlay of a path. Serialized as one line
  /// "ProcessId|ThreadId|IsDirectory|TimeStamp|FileAbsolutePath".
  /// </summary>
  internal class IOvlQuestion : ISharedMemoryData
  {
    protected const char Separator = '|';

    public IOvlQuestion()
    {
    }

    public IOvlQuestion(int processId, int threadId, string fileAbsolutePath, bool isDirectory, long timeStamp)
    {
      ProcessId = processId;
      ThreadId = threadId;
      FileAbsolutePath = fileAbsolutePath;
      IsDirectory = isDirectory;
      TimeStamp = timeStamp;
    }

    public int ProcessId { get; private set; }
    public int ThreadId { get; private set; }
    public string FileAbsolutePath { get; private set; }
    public bool IsDirectory { get; private set; }
    public long TimeStamp { get; private set; }

    public virtual string Serialize()
    {
      // The flag is written as 1 or 0 and the path goes last: for process 1200, thread 7, a
      // directory, timestamp 5 and path C:\a, the line is 1200|7|1|5|C:\a.
      return string.Join(Separator.ToString(), ProcessId, ThreadId, IsDirectory ? 1 : 0, TimeStamp, FileAbsolutePath);
    }

    public virtual bool Deserialize(string text)
    {
      if (string.IsNullOrEmpty(text))
        return false;

      // Splitting into at most five parts leaves any separator inside the path in the last part;
      // fewer parts, as in 1|2|0|3, fail.
      string[] parts = text.Split(new[] { Separator }, 5);
      int processId, threadId, isDirectory;
      long timeStamp;
      if (parts.Length != 5
        || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out processId)
        || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out threadId)
        || !int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out isDirectory)
        || !long.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out timeStamp))
        return false;

      // Nothing is assigned until all four numbers parse, so a rejected text leaves the object
      // unchanged. Any nonzero flag counts as a directory, and an empty path is accepted.
      ProcessId = processId;
      ThreadId = threadId;
      IsDirectory = isDirectory != 0;
      TimeStamp = timeStamp;
      FileAbsolutePath = parts[4];
      return true;
    }

    public override string ToString()
    {
      return Serialize();
    }
  }
}
