/*
 * Wraps a named memory-mapped file and a named mutex that several processes share, opening both
 * once in the constructor. The access type picks the role: Read or ReadExecute opens an existing
 * mapping and mutex, while any other access creates or opens the mapping and creates the mutex.
 * Failures inside initialize are traced and turned into nulls, leaving IsReady false. doCleanup
 * disposes the mapping, then the mutex, and clears IsReady.
 */
using System;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
	internal abstract class SharedMemoryBase : Disposable
	{
		private readonly String _mutexIdentifier = "_FFS_LOCK_";
		protected readonly MemoryMappedFileAccess _accessType;
		protected MemoryMappedFile _mmf;
		protected Mutex _mutex;
		protected readonly bool _isForSharedMemoryReadingOnly;

		private readonly long _totalCapacityInBytes;
		private readonly string _memoryMappedFileName;

		private bool _isReady;
		public bool IsReady { get { return _isReady; } }

		protected SharedMemoryBase(string name, string mutexId, long totalCapacityInBytes, MemoryMappedFileAccess accessType)
		{
			_totalCapacityInBytes = totalCapacityInBytes;
			_memoryMappedFileName = name;
			_mutexIdentifier = mutexId;
			_accessType = accessType;
			_isReady = false;
		
			// initialize also fills _mmf and _isForSharedMemoryReadingOnly through out parameters.
			// If the mapping opens but the mutex fails, _mmf stays set while IsReady is false, so
			// cleanup must still dispose it.
			_mutex = initialize(_memoryMappedFileName, _totalCapacityInBytes, _accessType, out _mmf, out _isForSharedMemoryReadingOnly, _mutexIdentifier);
			_isReady = _mutex != null;
		}

		private static MemoryMappedFile initializeMMF(bool isForSharedMemoryReadingOnly, string memoryMappedFileName, long capacity)
		{
			try
			{
				// A writer creates the mapping if it is absent. A reader only opens an existing
				// one, so a reader started before any writer gets FileNotFoundException and
				// returns null.
				if (!isForSharedMemoryReadingOnly)
					return MemoryMappedFile.CreateOrOpen(memoryMappedFileName, capacity, MemoryMappedFileAccess.ReadWriteExecute);

				return MemoryMappedFile.OpenExisting(memoryMappedFileName, MemoryMappedFileRights.ReadWrite);
			}
			catch (System.IO.FileNotFoundException)
			{
				Trace.TraceError("Failed to open Memory Mapped File Object [Name:{0}, Capacity:{1}, Access Type:{2}]!", memoryMappedFileName, capacity, isForSharedMemoryReadingOnly ? "Client" : "Server");
				return null;
			}
			catch (Exception e)
			{
				Trace.TraceError("Failed to open Memory Mapped File Object [Name:{0}, Capacity:{1}, Access Type:{2}]!", memoryMappedFileName, capacity, isForSharedMemoryReadingOnly ? "Client" : "Server");
				Trace.TraceError("Exception Caught:{0}", e.Message);
				Trace.TraceError("Exception Stack Trace:{0}", e.StackTrace);
			}

			return null;
		}

		private static Mutex initialize(string memoryMappedFileName, long capacity, MemoryMappedFileAccess accessType, out MemoryMappedFile mmf, out bool isForSharedMemoryReadingOnly, string mutexIdentifier)
		{
			mmf = null;
			isForSharedMemoryReadingOnly = false;
			try
			{
				Mutex mutex = null;

				// For example, Read takes the reader role, while ReadWrite or ReadWriteExecute
				// take the writer role.
				isForSharedMemoryReadingOnly = accessType == MemoryMappedFileAccess.Read || accessType == MemoryMappedFileAccess.ReadExecute;

				mmf = initializeMMF(isForSharedMemoryReadingOnly, memoryMappedFileName, capacity);
				// Without a mapping no mutex is made, so IsReady ends false.
				if (mmf == null)
					return null;

				bool mutexCreatedNew;

				if (!isForSharedMemoryReadingOnly)
				{
					// initiallyOwned is false, so the creating writer does not hold the lock. A
					// second writer with the same id gets createdNew false; this is only traced,
					// and the existing mutex is still returned.
					mutex = new Mutex(false, mutexIdentifier, out mutexCreatedNew);
					if (!mutexCreatedNew)
					{
						Trace.TraceError("Mutex already got created for writable caller (Shared Memory)! Control should never reach here!!");
					}
				}
				else
				{
					// Opens with Synchronize rights only. If no writer has created the mutex this
					// throws, and the catch below returns null.
					mutex = MutexAcl.OpenExisting(mutexIdentifier, MutexRights.Synchronize);
				}
				
				return mutex;
			}
			catch (Exception e)
			{
				Trace.TraceError("Failed to open Shared Memory Object [ID:{0}, Capacity:{1}, Access Type:{2}]!", memoryMappedFileName, capacity, accessType);
				Trace.TraceError("Exception Caught:{0}", e.Message);
				Trace.TraceError("Exception Stack Trace:{0}", e.StackTrace);
			}

			return null;
		}

		protected override void doCleanup()
		{
			// The mapping is released before the mutex. The mutex is only touched if initialize
			// returned one.
			SafeDispose(ref _mmf);

			if (_mutex != null)
			{
				if (!_isForSharedMemoryReadingOnly)
					_mutex.Close();
				
				_mutex.Dispose();
				_mutex = null;
			}

			_isReady = false;
		}
	}
}
