namespace Dalnotix.Synchronization.Common
{
  public enum Severity
  {
    Debug, 
    Info,
    Warn,
    Error,
    Fatal,
  }
}
