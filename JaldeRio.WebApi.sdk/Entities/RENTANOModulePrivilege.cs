/*
 * Describes one privilege code within a system module, with a description and an active flag.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class RENTANOModulePrivilege
    {
        public int RENTANOModulePrivilegeID { get; set; }
        public int PWPSYSModuleID { get; set; }
        public int ModulePrivilegeCode { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }
}
