/*
 * One folder in a container: its ids, name, parent, child and document counts, and path. It also
 * holds a settable IsSynced flag, settable child folders for building a tree, and error details.
 */
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IContainerFolder
  {
    int ContainerFolderID { get; }
    string FolderName { get; }

    int ParentFolderID { get; }

    int ChildFolderCount { get; }
    int DocumentCount { get; }

    int ContainerId { get; }

    string PathName { get; }
    string PathFolderID { get; }

    bool? IsSynced { get; set; }
    bool? IsNew { get; }

    IEnumerable<IContainerFolder> ChildFolders { get; set; }

    IErrorDetails ErrorInfo { get; }
  }
}
