using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Common
{
    public enum EncryptionKey
    {
        /// <summary>
        /// For log encrption
        /// </summary>
        [Description("LOG")]
        LOG=1,
        /// <summary>
        /// For registration encryption
        /// </summary>
        [Description("REG")]
        REG=2,
        /// <summary>
        /// None is 3, not 0, so an unset EncryptionKey field holds 0, which matches no member.
        /// </summary>
        [Description("None")]
        None=3
    }
}
