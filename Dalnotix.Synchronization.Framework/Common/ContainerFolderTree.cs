/*
 * Carries one container's folder tree as its id, its top-level folders (each of which can nest
 * children) and any error details.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.Synchronization.Framework.Common
{
    public class ContainerFolderTree : IContainerFolderTree
    {
        public IErrorDetails Error { get; set; }

        public int ContainerId { get; set; }

        public IEnumerable<IContainerFolder> RootFolders { get; set; }
    }
}
