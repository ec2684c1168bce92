/*
 * Stores one custom property value set on a punch.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PunchProperties
    {
        public int PunchPropertyID { get; set; }
        public int PunchID { get; set; }
        public int RENTANOProjectCustomPropertyID { get; set; }
        /// <summary>
        /// Text whatever the property's kind, as with album image properties.
        /// </summary>
        public string Value { get; set; }
        public string EncryptedCustomPropertyID { get; set; }
        public string PropertyName { get; set; }
    }
}
