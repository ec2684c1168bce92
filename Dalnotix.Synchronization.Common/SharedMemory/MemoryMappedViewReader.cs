/*
 * Reads and writes one fixed segment of a memory-mapped file under a mutex passed in by the
 * caller. Each call opens a fresh view stream over the whole mapping, seeks to the segment offset
 * and hands the stream to a caller-supplied delegate that does the byte conversion. The useLock
 * flag and the mutex go to a SyncLock whose scope covers the stream work. Failures are logged
 * through Trace and reported as false or -1 rather than thrown.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Threading;
using System.Diagnostics;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
  internal sealed class MemoryMappedViewReader : Disposable
  {
    private readonly Mutex _mutex;
    private readonly MemoryMappedFile _mmf; 
    /// <summary>
    /// Used only in log messages.
    /// </summary>
    private readonly MemoryMappedFileAccess _accessType; 
    /// <summary>
    /// Segment start and size inside the mapped file, so one map can hold several segments.
    /// </summary>
    private readonly long _segmentOffset;
    private readonly long _segmentCapacity;

    /// <summary>
    /// Throws ArgumentNullException for a null mutex; offset and capacity are stored unchecked.
    /// </summary>
    public MemoryMappedViewReader(MemoryMappedFile mmf, MemoryMappedFileAccess accessType, Mutex mutex, long segmentOffset, long segmentCapacity)
    {
      _mmf = mmf;
      _accessType = accessType;
      _mutex = mutex;

      if (mutex == null)
        throw new ArgumentNullException("mutex");

      _segmentOffset = segmentOffset;
      _segmentCapacity = segmentCapacity;
    }

    /// <summary>
    /// On success, record holds whatever the reader delegate returned for the stream at the segment
    /// offset and the requested byte count.
    /// </summary>
    public bool ReadData<T>(bool useLock, long countOfBytesToRead, out T record, Func<MemoryMappedViewStream, long, T> reader)
    {
      record = default(T);
      if (_mutex == null)
      {
        Trace.TraceError("No valid mutex present to sync. objects!");
        return false;
      }

      // A request equal to the capacity is allowed; with capacity 512, a request of 600 returns
      // false before the map is touched.
      if (countOfBytesToRead > _segmentCapacity)
      {
        Trace.TraceError("Trying to read beyond segment boundary!");
        return false;
      }
        using (SyncLock myLock = new SyncLock(useLock, _mutex))
        {          
          try
          {
            using (MemoryMappedViewStream viewStream = _mmf.CreateViewStream())
            {
              if (viewStream == null)
                return false;

              // The view stream covers the whole file, so the segment start must be set before
              // reading.
              viewStream.Position = _segmentOffset;
              record = reader(viewStream, countOfBytesToRead);
            }
            return true;
          }
          catch (Exception ex)
          {
            // Any exception from mapping or from the delegate ends here; since the assignment did
            // not complete, record stays default and false is returned.
            Trace.TraceError("Failed to Read from MemoryMappedViewStream for MemoryMappedFile [ID:{0}, Access Type:{1}]!", _mmf, _accessType);
            Trace.TraceError("Exception Caught:{0}", ex.Message);
            Trace.TraceError("Exception Stack Trace:{0}", ex.StackTrace);
            return false;
          }
        }
    }

    /// <summary>
    /// Returns the writer delegate's result, given the stream at the segment offset and the
    /// capacity so it can bound its output; -1 marks a failure here. There is no size check on this
    /// side.
    /// </summary>
    public long WriteData<T>(bool useLock, T record, Func<MemoryMappedViewStream, T, long, long> writer)
    {
      if (_mutex == null)
      {
        Trace.TraceError("No valid mutex present to sync. objects!");
        return -1;
      }

        using (SyncLock myLock = new SyncLock(useLock, _mutex))
        {
          try
          {
            using (MemoryMappedViewStream viewStream = _mmf.CreateViewStream())
            {
              if (viewStream == null)
                return -1;

              viewStream.Position = _segmentOffset;
              // Returning inside the inner using disposes the view stream before the SyncLock
              // scope ends.
              return writer(viewStream, record, _segmentCapacity);
            }
          }
          catch (Exception ex)
          {
            Trace.TraceError("Failed to write to MemoryMappedViewStream for MemoryMappedFile [ID:{0}, Access Type:{1}]!", _mmf, _accessType);
            Trace.TraceError("Exception Caught:{0}", ex.Message);
            Trace.TraceError("Exception Stack Trace:{0}", ex.StackTrace);
            return -1; 
          }
        }
    }

    /// <summary>
    /// Returns a buffer of count bytes, all zero.
    /// </summary>
    private byte[] getZeroBytes(long count)
    {
      byte[] zeroBytes = new byte[count];
        for (int index = 0; index < zeroBytes.Length; index++)
        zeroBytes[index] = 0;

      return zeroBytes;
    }

    /// <summary>
    /// The map and mutex come from the constructor's caller and are not disposed here.
    /// </summary>
    protected override void doCleanup()
    {
    }
  }
}
