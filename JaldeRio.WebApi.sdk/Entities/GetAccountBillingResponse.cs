/*
 * Billing result carrying the account's bill list, the user's billing info, a page range, a
 * failure status and a count. The setters are internal, so only this assembly fills them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]

    public class GetAccountBillingResponse : ResponseBase
    {
        /// <summary>
        /// List of Account Bill Information
        /// </summary>
        public RENTANOBillingInfo[] AccountBillingList { get; internal set; }
        public RENTANOUserBillingInfo UserBillingInfo { get; internal set; }

        public PageRange PageRange { get; internal set; }

        public UserCreationFailureStatus istatus { get; internal set; }

        public int ExtentendedSheetLeft { get; internal set; }
    }
}
