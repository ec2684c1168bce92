/*
 * Log severity levels; Verbose is 5, after Fatal, not below Debug.
 */
namespace Dalnotix.Synchronization.Common
{
  public enum Severity
  {
    Debug, 
    Info,
    Warn,
    Error,
    Fatal,
    Verbose,

    Information = Info,
    Warning = Warn,
    Critical = Fatal,
    Trace = Verbose,
  }
}
