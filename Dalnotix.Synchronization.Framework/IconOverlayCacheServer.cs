using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Threading;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.SharedMemory;

namespace Dalnotix.Synchronization.Framework
{
    /// <summary>
    ///     Server side of the icon overlays: answers the questions that the shell extension puts in the shared memory
    /// </summary>
    internal sealed class IconOverlayCacheServer : Disposable, IIconOverlayWriter
    {
        /// <summary>
        /// This value is passed to AnswerAllQuestions as its time limit in milliseconds on each
        /// round.
        /// </summary>
        private const int AnswerTimeOutInMS = 250;
        private const int PollIntervalInMS = 50;

        private SharedMemoryIconOverlay _sharedMemory;
        private CancellationTokenSource _cancellation;

        /// <summary>
        ///     Starts answering with the given status calculator (path, isDirectory)
        /// </summary>
        internal IconOverlayCacheServer(Func<string, bool, IconOvlStatus> resultCalculator)
        {
            StartServer(resultCalculator);
        }

        public bool StartServer(Func<string, bool, IconOvlStatus> resultCalculator)
        {
            // A second start is refused while shared memory is held.
            if (_sharedMemory != null)
            {
                return false;
            }

            SharedMemoryIconOverlay sharedMemory = new SharedMemoryIconOverlay(MemoryMappedFileAccess.ReadWrite);
            // Unusable memory is disposed and never stored, so _sharedMemory stays null and a
            // later StartServer call can try again.
            if (!sharedMemory.IsReady)
            {
                Trace.TraceWarning("Icon overlay shared memory is not available, icon overlays will not be served.");
                sharedMemory.Dispose();
                return false;
            }

            _sharedMemory = sharedMemory;
            _cancellation = new CancellationTokenSource();
            // The loop checks the token only between rounds, so a round already in progress
            // finishes before the task ends.
            CancellationToken token = _cancellation.Token;
            Task.Factory.StartNew(() =>
                {
                    while (!token.IsCancellationRequested)
                    {
                        sharedMemory.AnswerAllQuestions(q => resultCalculator(q.FileAbsolutePath, q.IsDirectory), AnswerTimeOutInMS);
                        // The sleep keeps the loop from spinning: at 50 ms per pause there are at
                        // most about 20 rounds a second.
                        Thread.Sleep(PollIntervalInMS);
                    }
                }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            return true;
        }

        public bool Stop()
        {
            if (_cancellation == null)
            {
                return false;
            }

            _cancellation.Cancel();
            _sharedMemory.Stop();
            return true;
        }

        public KeyValuePair<float, long> GetOpMetrics()
        {
            // Returns zero metrics when no shared memory is held, for example after a failed
            // start.
            return _sharedMemory == null ? new KeyValuePair<float, long>(0, 0) : _sharedMemory.GetOpMetrics();
        }

        protected override void doCleanup()
        {
            Stop();
            SafeDispose(ref _sharedMemory);
        }
    }
}
