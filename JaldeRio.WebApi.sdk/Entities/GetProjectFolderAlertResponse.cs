/*
 * Reply listing Alert entries, assignable only within the SDK's assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetProjectFolderAlertResponse : ResponseBase
    {
        public Alert[] alerts
        {
            get;
            internal set;
        }
    }

}
