/*
 * Account and project ids, both as strings, for the diagnostics log zip.
 */
namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface ILogZipInfo
  {
    string AccountId { get; }
    string ProjectId { get; }
  }
}
