/*
 * Read-only view of one document in a container: ids, name, size as a string, revision number,
 * path and download URL.
 */
namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IContainerDocument
  {
    int ContainerFolderID { get; }

    int ContainerId { get; }

    int ContainerDocumentID { get; }

    string DocumentName { get; }
    string Filesize { get; }

    int RevisionNumber { get; }

    string PathName { get; }
    string PathFolderID { get; }

    string DownloadUrl { get; }
  }
}
