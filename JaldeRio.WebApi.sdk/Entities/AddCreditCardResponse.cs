using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// A serializable account credit card record. Every property is an auto-property with a public
    /// getter and setter, so the class enforces no rules of its own. IsActive is an int rather than
    /// a bool, so callers compare it against numbers instead of testing it as a flag. CreateDate,
    /// DeactivatedDate and CardExpiry are non-nullable DateTime values. When they are not assigned
    /// they hold DateTime.MinValue, not null, so a check for "no date" must compare against that
    /// value. ReasonCode, CreateBy, ModifyBy and the two ID properties default to 0, and every
    /// string property defaults to null. Because the class is marked Serializable, a serializer
    /// that honours the attribute writes out all of its fields, CardNumber and PaymentToken
    /// included.
    /// </summary>
    [Serializable]
    public class AccountCreditCardInfo
    {
        /// <devdoc>
        /// Gets or sets the RENTANOAccountCreditCardInfo ID.
        /// </devdoc>
        /// <value>The ID.</value>
        public int RENTANOAccountCreditCardInfoID { get; set; }      
        /// <devdoc>
        /// Gets or sets the PWAccountID.
        /// </devdoc>
        /// <value>The Account ID.</value>
        public int PWAccountID { get; set; }
        /// <devdoc>
        /// Gets or sets the Bill To Forename.
        /// </devdoc>
        /// <value>The Bill To Forename.</value>
        public string BillToForename { get; set; }
        /// <devdoc>
        /// Gets or sets the Bill To Surname.
        /// </devdoc>
        /// <value> Bill To Surname.</value>
        public string BillToSurname { get; set; }
        /// <devdoc>
        /// Gets or sets the Bill To Address Line1.
        /// </devdoc>
        /// <value>The Bill To Address Line1.</value>
        public string BillToAddressLine1 { get; set; }
        /// <devdoc>
        /// Gets or sets the Bill To Address City.
        /// </devdoc>
        /// <value>The Bill To Address City.</value>
        public string BillToAddressCity { get; set; }
        /// <devdoc>
        /// Gets or sets the Bill To Address State.
        /// </devdoc>
        /// <value>The Bill To Address State.</value>
        public string BillToAddressState { get; set; }
        /// <devdoc>
        /// Gets or sets the Bill To Address Country.
        /// </devdoc>
        /// <value>The Bill To Address Country.</value>
        public string BillToAddressCountry { get; set; }
        /// <devdoc>
        /// Gets or sets the Bill To Address Postal Code.
        /// </devdoc>
        /// <value>The Postal Code.</value>
        public string BillToAddressPostalCode { get; set; }
        /// <devdoc>
        /// Gets or sets the Bill To Email.
        /// </devdoc>
        /// <value>The Bill To Email.</value>
        public string BillToEmail { get; set; }
        /// <devdoc>
        /// Gets or sets the Bill To Phone.
        /// </devdoc>
        /// <value>The Bill To Phone.</value>
        public string BillToPhone { get; set; }
        /// <devdoc>
        /// Gets or sets the Currency Code.
        /// </devdoc>
        /// <value>The Currency Code.</value>
        public string CurrencyCode { get; set; }
        /// <devdoc>
        /// Gets or sets the Currency Symbol.
        /// </devdoc>
        /// <value>The Currency Symbol.</value>
        public string CurrencySymbol { get; set; }
        /// <devdoc>
        /// Gets or sets the Card Type.
        /// </devdoc>
        /// <value>The Card Type.</value>
        public CardType CardType { get; set; }
        /// <devdoc>
        /// Gets or sets the Card Number.
        /// </devdoc>
        /// <value>The Card Number.</value>
        public string CardNumber { get; set; }
        /// <devdoc>
        /// Gets or sets the PaymentToken.
        /// </devdoc>
        /// <value>The PaymentToken.</value>
        public string PaymentToken { get; set; }
        /// <devdoc>
        /// Gets or sets the Decision.
        /// </devdoc>
        /// <value>The Decision.</value>
        public string Decision { get; set; }
        /// <devdoc>
        /// Gets or sets the Reason Code.
        /// </devdoc>
        /// <value>The Reason Code</value>
        public int ReasonCode { get; set; }
        /// <devdoc>
        /// Gets or sets the Reason Message.
        /// </devdoc>
        /// <value>The Reason Message.</value>
        public string ReasonMessage { get; set; }
        /// <devdoc>
        /// Gets or sets the Create Date.
        /// </devdoc>
        /// <value>The Create Date.</value>
        public DateTime CreateDate { get; set; }
        /// <devdoc>
        /// Gets or sets the Is Active.
        /// </devdoc>
        /// <value>The Is Active.</value>
        public int IsActive { get; set; }

        /// <devdoc>
        /// Gets or sets the Deactivated Date.
        /// </devdoc>
        /// <value>The Deactivated Date.</value>
        public DateTime DeactivatedDate { get; set; }
        /// <devdoc>
        /// Gets or sets the Card Expiry.
        /// </devdoc>
        /// <value>The Card Expiry.</value>
        public DateTime CardExpiry { get; set; }
        /// <devdoc>
        /// Gets or sets the Reference Number.
        /// </devdoc>
        /// <value>The Reference Number.</value>
        public string ReferenceNumber { get; set; }
        /// <devdoc>
        /// Gets or sets the Create By.
        /// </devdoc>
        /// <value>The Create By.</value>
        public int CreateBy { get; set; }
        /// <devdoc>
        /// Gets or sets the Modify By.
        /// </devdoc>
        /// <value>The Modify By.</value>
        public int ModifyBy { get; set; }

    }  
}
