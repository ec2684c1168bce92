using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
    using System;

    /// <summary>
    /// This class provides a simple interface to Compare <see cref="ISharedMemoryData"/>. 
    /// <para/>
    /// 
    /// Prior to comparison please ensure <see cref="Models.Job.SourcePath"/> in case of Upload, or 
    /// <see cref="Models.Job.DestinationPath"/> in case of Download are set. <para/>
    ///
    /// </summary>
    sealed class ISharedMemoryDataComparer : IEqualityComparer<ISharedMemoryData>
    {
        public bool Equals(ISharedMemoryData q1, ISharedMemoryData q2)
        {
            // Paths match ignoring case, so "C:\A.txt" and "c:\a.txt" from one thread are equal.
            return (q1.ProcessId == q2.ProcessId && q1.ThreadId == q2.ThreadId && string.Compare(q1.FileAbsolutePath, q2.FileAbsolutePath, true) == 0);
        }

        public int GetHashCode(ISharedMemoryData obj)
        {
            // A null item hashes to 0.
            if (obj == null)
            {
                return 0;
            }
            int hashProcessCode = obj.ProcessId ^ obj.ThreadId;
            // Uses the current culture's case rules, as string.Compare in Equals does, so equal
            // items hash alike.
            String temp = String.Format("{0}{1}", hashProcessCode, StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.FileAbsolutePath));
            return temp.GetHashCode();
        }
    }
}
