/*
 * Pairs a file path with the token used by status and cancel calls.
 */
namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IFileUploadTokenInfo
  {
    string path { get; }

    string filetoken { get; }
  }
}
