/*
 * Serializable row that links project, team, contact, role and object IDs to an object type and
 * two int codes, PermissionCode and DenyPermissionCode, which this class stores but never
 * interprets.
 */
using System;
namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class PermissionDetails
    {
        public int ProjectID { get; set; }
        public int PermissionDetailID { get; set; }
        public int ProjectTeamID { get; set; }
        public int ContactID { get; set; }
        public int RoleID { get; set; }
        public int ObjectID { get; set; }
        public PermissionObjectType ObjectType { get; set; }
        public int PermissionCode { get; set; }
        public int DenyPermissionCode { get; set; }
    }
}
