using System;

namespace Dalnotix.Synchronization.DAL.Common
{
    /// <summary>
    /// Thrown when a database operation fails because the disk is full.
    /// </summary>
    public class DiskFullExeption : Exception
    {
        /// <summary>
        /// Carries only a message; no inner exception is kept.
        /// </summary>
        public DiskFullExeption(string message)
            : base(message)
        {
        }
    }
}
