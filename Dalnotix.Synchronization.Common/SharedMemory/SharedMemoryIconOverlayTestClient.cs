/*
 * Runs a console load test against a shared-memory icon overlay server. Start launches one metrics
 * task and 25 worker tasks. Each worker repeatedly opens a read-only SharedMemoryIconOverlay,
 * sends a question with a two-second timeout and counts the result as a success or failure. The
 * two counters are shared and guarded by _lockThis, and the metrics task prints the success rate
 * whenever they change. Cancellation is cooperative: every loop checks the token on each pass, and
 * Test sleeps two seconds after Cancel before disposing.
 */
using System;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
	public sealed class SharedMemoryIconOverlayTestClient : Disposable
	{
		private readonly object _lockThis;
		private CancellationTokenSource _cancellationTokenSource;
		private SharedMemoryIconOverlay _sm;

		private long _successfulOps;
		private long _failedOps;

		public SharedMemoryIconOverlayTestClient(CancellationTokenSource cancellationTokenSource)
		{
			_cancellationTokenSource = cancellationTokenSource;
			_lockThis = new object();
		}

		internal void Start()
		{
			Console.WriteLine("Waiting for Shared Memory to open...");
			_successfulOps = 0;
			_failedOps = 0;

			// The token passed to StartNew only stops a task that has not yet started. Running
			// loops exit by polling IsCancellationRequested.
			Task.Factory.StartNew(() => { showMetrics(_cancellationTokenSource.Token); }, _cancellationTokenSource.Token);

			for (int i = 0; i < 25; ++i)
			{
				Task.Factory.StartNew(() => { run(_cancellationTokenSource.Token); }, _cancellationTokenSource.Token);
			}
		}

		public static void Test()
		{
			CancellationTokenSource ctSource = new CancellationTokenSource();

			SharedMemoryIconOverlayTestClient test = new SharedMemoryIconOverlayTestClient(ctSource);
			test.Start();

			Console.WriteLine("Hit 'Enter' to stop reading shared memory ...");
			Console.ReadLine();
			ctSource.Cancel();
			System.Threading.Thread.Sleep(2*1000);
			test.Dispose();

			Console.WriteLine("Hit 'Enter' to close");
			Console.ReadLine();

			Console.WriteLine("Closed SharedMemoryIconOverlayClient.");

		}

		private void showMetrics(CancellationToken token)
		{
			long lastOp = 0;
			long lastSuccess = 0;
			
			while (true)
			{
				if (token.IsCancellationRequested)
					break;

				lock (_lockThis)
				{
					long totalOps = (_successfulOps + _failedOps);

					// The continue statements release the lock and poll again at once, so output
					// appears only when a count changes.
					if (lastSuccess == _successfulOps && totalOps == lastOp)
						continue;

					if (totalOps == 0)
						continue;

					lastOp = totalOps;
					lastSuccess = _successfulOps;
				}

				// For example, 90 successes out of lastOp 120 gives 75.
				double success = (100 * ((double)_successfulOps / (double)lastOp));

				string message = string.Format("\t******************\tUT Metrics\tSuccess(%):\t{0}\tRequests(#)\t{1};", success.ToString("#.##"), lastOp);
				Trace.TraceInformation(message);
				Console.WriteLine(message);
			}
		}

		private void run(CancellationToken token)
		{
			while (true)
			{
				if (token.IsCancellationRequested)
					break;

				getAnswer();
				System.Threading.Thread.Sleep(10);
			}

			Trace.TraceInformation("Exiting Server");
		}

		private bool getAnswer()
		{
			string fileName = "File Name.ext ";
			// The 14-character name is padded with 498 dashes to 512 characters, giving each
			// request a large payload.
			fileName = fileName.PadRight(512, '-');

			// A fresh mapping is opened and disposed for every request. If it is not ready, the
			// method returns false without touching either counter.
			using (SharedMemoryIconOverlay im = new SharedMemoryIconOverlay(MemoryMappedFileAccess.Read))
			{
				if (!im.IsReady)
					return false;

				// The tick timestamp stored in the question is later subtracted from the current
				// ticks to time the round trip.
				IOvlQuestion userData = new IOvlQuestion(Process.GetCurrentProcess().Id, System.Threading.Thread.CurrentThread.ManagedThreadId, fileName, true, DateTime.Now.Ticks);

				IOvlAnswer result = null;
				try
				{
					result = im.GetAnswer(userData, 2 * 1000);
				}
				catch(Exception e)
				{
					Trace.TraceInformation("Failed to communicate with IconOverlay Cache Server! Exception Encountered:{0}", e.Message);
					Trace.TraceInformation("Stack Trace:{0}", e.StackTrace);
					Console.WriteLine("******* Failed to communicate with IconOverlay Cache Server! Exception Encountered:{0}", e.Message);
					return false;
				}

				TimeSpan span = new TimeSpan(DateTime.Now.Ticks - userData.TimeStamp);

				if (result != null)
				{
					string success = string.Format("UT\t{0}\t{1}\t{2}\t{3}\tms\t{4};", "Success", result.ProcessId, result.ThreadId, span.Milliseconds, result.Result);
					Trace.TraceInformation(success);
					Console.WriteLine(success);
				}
				else
				{
					string failure = string.Format("UT\t{0}\t{1}\t{2}\t{3}\tms\t{4};", "Failure", userData.ProcessId, userData.ThreadId, span.Milliseconds, "N/A");
					Trace.TraceInformation(failure);
					Console.WriteLine(failure);
				}
				
				bool isLocked = false;
				try
				{
					// The ref flag makes sure the finally block exits the monitor only if it was
					// actually entered.
					Monitor.Enter(_lockThis, ref isLocked);

					if (result != null)
						_successfulOps++;
					else
						_failedOps++;
				}
				finally
				{
					if (isLocked)
						Monitor.Exit(_lockThis);
				}

				return result != null;
			}
		}

		protected override void doCleanup()
		{
			SafeDispose(ref _sm);
		}
	}
}
