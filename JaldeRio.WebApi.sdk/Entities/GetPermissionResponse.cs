/*
 * A response that carries a Permission, and the Permission record itself: seven independent
 * boolean flags for read, download, upload, modify, delete, check-out and task changes.
 */
using System;
using JaldeRio.WebApi.sdk.Entities;
namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetPermissionResponse : ResponseBase
    {
        /// <summary>
        /// Settable only inside this assembly.
        /// </summary>
        public Permission Permission { get; internal set; }
    }
    /// <summary>
    /// Permission Class declaring the Permission type
    /// </summary>
    [Serializable]
    public class Permission
    {
        public bool Read { get; set; }
        public bool Download { get; set; }
        public bool Upload { get; set; }
        public bool Modify { get; set; }
        public bool Delete { get; set; }
        public bool CheckOut { get; set; }
        public bool ChangeTask { get; set; }
    }
}
