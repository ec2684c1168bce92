/*
 * Console harness that plays the server side of the icon-overlay shared memory. StartTest creates
 * the static token source and server, Start opens SharedMemoryIconOverlay read-write and launches
 * a background loop, and the console then blocks until Enter before StopTest cancels, stops and
 * disposes. The loop answers pending questions with a random status after a random delay, and
 * every five seconds prints the header, the question and answer counts and the success metrics.
 * The token source and server are static, and StartTest returns early while either of them is set.
 */
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
    using System;

    /// <summary>
    /// This class simulates the server that listens to the SharedMemoryIconOverlay. It should be 
    /// used for testing SharedMemoryIconOverlay From the Client when Server(s) are ready. 
    /// </summary>
    public sealed class SharedMemoryIconOverlayTestServer : Disposable
    {
        /// <summary>
        /// Created in Start and released in doCleanup through SafeDispose.
        /// </summary>
        SharedMemoryIconOverlay _sm = null;
        static private CancellationTokenSource _cancellationTokenSource = null;
        static private SharedMemoryIconOverlayTestServer _server = null;

        public SharedMemoryIconOverlayTestServer()
            : base()
        {
        }

        internal void Start()
        {
            _sm = new SharedMemoryIconOverlay(MemoryMappedFileAccess.ReadWrite);
            // Needs _cancellationTokenSource to exist already, which StartTest ensures by creating
            // it before calling Start. The same token both gates the task's start and is polled
            // inside run.
            Task.Factory.StartNew(() => run(_sm, _cancellationTokenSource.Token), _cancellationTokenSource.Token);
        }

        internal void Stop()
        {
            // Stops the overlay only when it exists and reports IsReady; otherwise does nothing.
            if (_sm != null && _sm.IsReady)
            {
                _sm.Stop();
            }
        }

        static public void StopTest()
        {
            if (_server == null && _cancellationTokenSource == null)
            {
                return;
            }
            // The order matters: cancel so run leaves its loop, stop the shared memory, wait two
            // seconds for the loop's current pass (which can include answer delays) to finish,
            // then dispose.
            _cancellationTokenSource.Cancel();
            _server.Stop();
            Thread.Sleep(2000);
            _server.Dispose();
            _cancellationTokenSource = null;
            Console.WriteLine("Stopped Server....Hit 'Enter' to close application...");
        }

        static public void StartTest()
        {
            if (_server != null || _cancellationTokenSource != null)
            {
                return;
            }
            _cancellationTokenSource = new CancellationTokenSource();
            _server = new SharedMemoryIconOverlayTestServer();
            _server.Start();
            Console.WriteLine("Hit 'Enter' to stop Sharing Memory ...");
            // Blocks the calling thread until Enter is pressed. The second ReadLine after StopTest
            // waits for the user before the closing message.
            Console.ReadLine();
            StopTest();
            Console.ReadLine();
            Console.WriteLine("Closed SharedMemoryIconOverlayServer.");
        }

        private void run(SharedMemoryIconOverlay sm, CancellationToken token)
        {
            int metricIntervalSec = 5;
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Cancellation is checked at the start of each pass, so a cancel takes effect after at
            // most one more write and sleep.
            while (true)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }

                writeToSharedMemory(sm);
                Thread.Sleep(50); //slow the reading/writing. At a certain point though it does NOT matter.

                // Prints once more than 5000 ms have passed since the last print, then restarts
                // the stopwatch.
                if (sw.Elapsed.TotalMilliseconds > metricIntervalSec*1000)
                {
                    readFromSharedMemory(sm, true);
                    sw.Restart();
                }
            }
            Console.WriteLine("Exiting Server");
            Trace.TraceInformation("Exiting Server");
        }

        private void writeToSharedMemory(SharedMemoryIconOverlay sm)
        {
            // Passes answerQuestion as the callback that produces a status for each question,
            // together with the argument 250.
            sm.AnswerAllQuestions(answerQuestion, 250);
        }

        private IconOvlStatus answerQuestion(IOvlQuestion question)
        {
            // Simulates server work with a pause of 50 to 199 ms (Next excludes its upper bound),
            // then returns a random IconOvlStatus drawn from the values 1, 2 or 3.
            Random r = new Random();
            System.Threading.Thread.Sleep(r.Next(50, 200)); //some processing time on server side it takes to reply to Req.

            IconOvlStatus status = (IconOvlStatus)r.Next(1, 4); //we need to generate random status result for valid IconOvlStatus enum.

            return status;
        }

        private void readFromSharedMemory(SharedMemoryIconOverlay sm, bool showMetrics)
        {
            SharedDataHeader h = sm.Header;
            IOvlQuestion[] q = sm.Questions;
            IOvlAnswer[] a = sm.Answers;
            Console.Clear();
            Console.WriteLine("Header:{0}", h);
            // Prints -1 for a null question or answer array, which distinguishes it from an empty
            // array.
            Console.WriteLine("#of Q:{0};#of A:{1}", q == null ? -1 : q.Length, a == null ? -1 : a.Length);

            if (showMetrics)
            {
                // Key is printed as the success rate percentage and Value as the number of served
                // requests.
                KeyValuePair<float, long> m = sm.GetOpMetrics();
                String s = String.Format("Icon Overlay using Shared Memory: Operation Metrics - Success Rate:{0}%; Served Requests:{1}", m.Key, m.Value);
                Trace.TraceInformation(s);
                Console.WriteLine(s);
            }
            Console.WriteLine("Hit 'Enter' to stop Sharing Memory ...");

        }

        /// <summary>
        /// Releases the shared-memory overlay through SafeDispose when the server is disposed.
        /// </summary>
        protected override void doCleanup()
        {
            SafeDispose(ref _sm);
        }
    }
}
