/*
 * Download items reply. Senderdetails is a public field, not a property like ObjectLinkItems.
 */
using System.Collections.Generic;
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetDownloadItemResponse : ResponseBase
    {
        public UserInfo Senderdetails;
        public List<DownloadItems> ObjectLinkItems { get; set; }
    }
}
