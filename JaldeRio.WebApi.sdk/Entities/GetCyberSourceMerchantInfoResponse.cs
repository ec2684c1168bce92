using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// CyberSourceMerchantInfo has an internal setter. Callers outside this assembly can read the
    /// returned merchant info but cannot replace it.
    /// </summary>
    [Serializable]
    public class GetCyberSourceMerchantInfoResponse : ResponseBase
    {
        /// <summary>
        /// Gets the CyberSource merchant info.
        /// </summary>
        public CyberSourceMerchantInfo CyberSourceMerchantInfo { get; internal set; }
    }

    /// <summary>
    /// A plain serializable holder in which every property is publicly settable. String properties
    /// default to null and int IDs to 0 when unset. Serializable covers every field, the access and
    /// secret keys included.
    /// </summary>
    [Serializable]
    public class CyberSourceMerchantInfo
    {
        /// <summary>
        /// Gets or sets the CyberSource merchant info ID.
        /// </summary>
        /// <value>The CyberSource merchant info ID.</value>
        public int CyberSourceMerchantInfoID { get; set; }    
       
        /// <summary>
        /// Gets or sets the country ID.
        /// </summary>
        /// <value>The country ID.</value>
        public int CountryID { get; set; }

        /// <summary>
        /// Gets or sets the CyberSource profile ID.
        /// </summary>
        /// <value>The CyberSource profile ID.</value>
        public string CyberSourceProfileID { get; set; }

        /// <summary>
        /// Gets or sets the CyberSource access key.
        /// </summary>
        /// <value>The CyberSource access key.</value>
        public string CyberSourceAccessKey { get; set; }
        
        /// <summary>
        /// Gets or sets the CyberSource secret key.
        /// </summary>
        /// <value>The CyberSource secret key.</value>
        public string CyberSourceSecretKey { get; set; }
        
        /// <summary>
        /// Gets or sets the CyberSource Create Token URL.
        /// </summary>
        /// <value>The CyberSource create token URL.</value>
        public string CyberSourceCreateTokenURL { get; set; }
        
        /// <summary>
        /// Gets or sets the CyberSource Update Token URL.
        /// </summary>
        /// <value>The CyberSource update token URL.</value>
        public string CyberSourceUpdateTokenURL { get; set; }
        
        /// <summary>
        /// Gets or sets the module ID.
        /// </summary>
        /// <value>The module ID.</value>
        public int ModuleID { get; set; }       
    }
}
