/*
 * Error code and message pair carried by folder and tree results.
 */
namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IErrorDetails
  {
    int ErrorCode { get; }
    string ErrorMessage { get; }
  }
}
