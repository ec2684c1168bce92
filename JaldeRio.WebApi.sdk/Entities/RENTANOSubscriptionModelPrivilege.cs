/*
 * Links a system module to a subscription model with a visibility status and the module's
 * privilege list.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class RENTANOSubscriptionModelPrivilege
    {
        public int PWPSYSModuleID { get; set; }
        public int RENTANOSubscriptionModel { get; set; }
        public int VisibilityStatus { get; set; }
        public int ModulePrivilegeCode { get; set; }
        /// <summary>
        /// Not initialised here, so null until assigned.
        /// </summary>
        public IList<RENTANOModulePrivilege> rentanoModulePrivilege { get; set; }
    }
}
