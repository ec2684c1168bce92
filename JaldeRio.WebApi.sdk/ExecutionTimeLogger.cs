/*
 * Times a block of code from construction to Dispose and sends the elapsed milliseconds to the
 * buffered web log as a wait entry. Meant to wrap the timed code in a using block, with the
 * caller's class and method names tagging the entry.
 */
using System;
using System.Diagnostics;
namespace JaldeRio.WebApi.sdk
{

  public sealed class ExecutionTimeLogger : IDisposable
  {
    private readonly Stopwatch _stopwatch;

    private string _message;

    private string _url;

    private string _operationName;

    private string _className;

    public string Message
    {
      get
      {
        return this._message;
      }
      set
      {
        this._message = value;
      }
    }

    public ExecutionTimeLogger(string url)
    {
      this._stopwatch = new Stopwatch();
      this._stopwatch.Start();
      this._message = "";
      this._url = url;
      StackTrace stackTrace = new StackTrace();
      // Frame 1 is the method that called this constructor, so the entry is named after the code
      // being timed.
      StackFrame frame = stackTrace.GetFrame(1);
      this._className = frame.GetMethod().ReflectedType.Name;
      this._operationName = frame.GetMethod().Name;
    }

    public void Dispose()
    {
      if (this._stopwatch == null)
      {
        return;
      }
      this._stopwatch.Stop();
      // A Message set before disposal replaces this default text.
      if (string.IsNullOrWhiteSpace(this._message))
      {
        this._message = string.Format("Time taken to execute {0}_{1} is {2}", this._className, this._operationName, this._stopwatch.ElapsedMilliseconds);
      }
      WebLogger.Instance.BufferedLog(this._message, this._stopwatch.ElapsedMilliseconds, this._url, LogType.Wait, this._className + "_" + this._operationName, "", "");
    }
  }
}
