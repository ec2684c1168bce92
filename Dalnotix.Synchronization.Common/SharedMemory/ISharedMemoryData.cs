/*
 * Internal record passed through shared memory, round-tripped as text, carrying process, thread,
 * path, directory flag and timestamp.
 */
namespace Dalnotix.Synchronization.Common.SharedMemory
{
  interface ISharedMemoryData
  {
    bool Deserialize(string text);
    string Serialize();

    int ProcessId { get; }
    int ThreadId { get; }
    string FileAbsolutePath { get; }
    bool IsDirectory { get; }

    long TimeStamp { get; }
  }
}
