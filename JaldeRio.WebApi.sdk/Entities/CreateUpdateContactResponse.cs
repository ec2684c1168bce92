/*
 * Contact create or update reply: a failure status plus an ExtentendedSheetLeft count.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class CreateUpdateContactResponse : ResponseBase
    {
        public UserCreationFailureStatus istatus { get; internal set; }
        public int ExtentendedSheetLeft { get; internal set; }
    }
}
