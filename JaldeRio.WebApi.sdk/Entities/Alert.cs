using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Holds an alert setting of an object
    /// </summary>
    [Serializable]
    public class Alert
    {
        /// <summary>
        /// Identifies the object this alert setting belongs to; read it together with ObjectType.
        /// </summary>
        public int ObjectID { get; set; }
        public AlertObjectType ObjectType { get; set; }
        public int SettingCode { get; set; }
    }
}
