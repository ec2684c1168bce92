/*
 * Groups the folders and documents listed for a container with a NextPage number; it only carries
 * data and has no logic.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.Synchronization.Framework.Common
{
    public class ContainerItems : IContainerItems
    {
        public IEnumerable<IContainerFolder> Folders { get; set; }

        public IEnumerable<IContainerDocument> Documents { get; set; }

        public int NextPage { get; set; }
    }
}
