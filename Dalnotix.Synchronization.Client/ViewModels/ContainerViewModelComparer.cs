/*
 * Treats two container view models as equal when their ContainerId values match and hashes by that
 * id, so Distinct and sets keep one entry per container.
 */
using System.Collections.Generic;

namespace Dalnotix.Synchronization.ViewModels
{

    /// <summary>
    /// Compares different container view models.
    /// </summary>
    public class ContainerViewModelComparer : IEqualityComparer<ContainerViewModel>
    {
        public bool Equals(ContainerViewModel x, ContainerViewModel y)
        {
            return x.ContainerId == y.ContainerId;
        }

        public int GetHashCode(ContainerViewModel a)
        {
            return a.ContainerId;
        }
    }

}
