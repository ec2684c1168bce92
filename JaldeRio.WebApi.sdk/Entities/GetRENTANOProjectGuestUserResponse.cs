/*
 * A page of guest users with its PageRange, an email info object for failed shares, and the same
 * failure status and ExtentendedSheetLeft pair as CreateUpdateContactResponse. Every member has an
 * internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetRENTANOProjectGuestUserResponse : ResponseBase
    {
        public RENTANOProjectGuestUser[] GuestUsersList
        {
            get;
            internal set;
        }


        public PageRange PageRange
        {
            get;
            internal set;
        }


        public RENTANOProjectGuestUserEmailInfo ShareFailEmailList
        {
            get;
            internal set;
        }

        public UserCreationFailureStatus istatus { get; internal set; }
        public int ExtentendedSheetLeft { get; internal set; }
    }
}
