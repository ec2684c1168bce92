using System;
using System.Collections.Generic;

namespace Dalnotix.Synchronization.DAL.Common
{
    /// <summary>
    /// One step of the database upgrade plan: the statements that bring one database to an application version.
    /// </summary>
    public class DatabasePatch
    {
        public DatabasePatch()
        {
            // Starts empty so DML elements can be added without a null check; a Patch element with
            // no DML children keeps an empty list.
            DMLs = new List<string>();
        }

        /// <summary>
        /// The application version whose database this patch makes.
        /// </summary>
        public Version AppVersion { get; set; }

        /// <summary>
        /// File name of the database in the database folder.
        /// </summary>
        public string DbName { get; set; }

        /// <summary>
        /// The statements to run, in order.
        /// </summary>
        public List<string> DMLs { get; set; }
    }
}
