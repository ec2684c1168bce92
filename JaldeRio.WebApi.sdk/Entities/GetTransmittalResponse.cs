using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <devdoc>
    /// Gets the transmittal emails.
    /// </devdoc>
    [Serializable]
    public class GetTransmittalResponse : ResponseBase
    {
        /// <devdoc>
        /// Gets the transmittal emails.
        /// </devdoc>
        public List<TransmittalEmail> TransmittalEmails { get; internal set; }
    }

    /// <devdoc>
    /// Transmittal details.
    /// </devdoc>
    [Serializable]
    public class TransmittalDetails
    {
        /// <devdoc>
        /// Rentano Transmittal ID.
        /// </devdoc>
        public int RENTANOTransmittalID { get; set; }
        /// <devdoc>
        /// Notification Header ID.
        /// </devdoc>
        public int NTFNHeaderID { get; set; }
        /// <devdoc>
        /// Notification Date.
        /// </devdoc>
        public DateTime NTFNDate { get; set; }
        /// <devdoc>
        /// Notification Type.
        /// </devdoc>
        public NotificationTypeEnum NTFNType { get; set; }      
        /// <devdoc>
        /// Notification Message.
        /// </devdoc>
        public string NTFNMessage { get; set; }
        /// <devdoc>
        /// Pin project ID.
        /// </devdoc>
        public int PINProjectID { get; set; }
        /// <devdoc>
        /// Send PW account ID.
        /// </devdoc>
        public int SendPWAccountID { get; set; }
        /// <devdoc>
        /// Send PWUser ID.
        /// </devdoc>
        public int SendPWUserID { get; set; }
        /// <devdoc>
        /// Send email.
        /// </devdoc>
        public string SendEmail { get; set; }
        /// <devdoc>
        /// Contact name.
        /// </devdoc>
        public string SendContactName { get; set; }      
        /// <devdoc>
        /// Reciever PWUser ID.
        /// </devdoc>
        public int RECVPWUserID { get; set; }
        /// <devdoc>
        /// RECV email.
        /// </devdoc>
        public string RECVEmail { get; set; }
        /// <devdoc>
        /// Transmittal Action type.
        /// </devdoc>
        public TransmittalActionType ActionType { get; set; }
        /// <devdoc>
        /// Notification status.
        /// </devdoc>
        public byte Status { get; set; }
        /// <devdoc>
        /// Notification user data.
        /// </devdoc>
        public string NTFNUserData { get; set; }
        /// <summary>
        /// Notification Additional Data.
        /// </summary>
        public string NTFNUserAdditionalData { get; set; }
        /// <summary>
        /// Reference ID.
        /// </summary>
        public int ReferenceID { get; set; }
        /// <devdoc>
        /// Gets or sets the template set code.
        /// </devdoc>        
        public TemplateSetCodeEnum TemplateSetCode { get; set; }

        /// <devdoc>
        /// Email HTML.
        /// </devdoc>
        public string EmailHTML { get; set; }
    }

    /// <summary>
    /// The serializable item type of GetTransmittalResponse.TransmittalEmails. It carries a subset
    /// of the fields of TransmittalDetails, namely ID, ReferenceID, NTFNDate, ActionType and
    /// EmailHTML. It also adds a Subject, which TransmittalDetails lacks. All properties are
    /// publicly settable.
    /// </summary>
    [Serializable]
    public class TransmittalEmail
    {
        /// <summary>
        /// Same name and type as TransmittalDetails.RENTANOTransmittalID, and 0 when unassigned.
        /// </summary>
        public int RENTANOTransmittalID { get; set; }
        public int ReferenceID { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset date reads as DateTime.MinValue rather than null.
        /// Test against that value to detect a missing date.
        /// </summary>
        public DateTime NTFNDate { get; set; }
        /// <summary>
        /// When unassigned, this holds the enum's zero value, whether or not that value is a named
        /// member.
        /// </summary>
        public TransmittalActionType ActionType { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// Null unless assigned, like Subject. This property shares its name with
        /// TransmittalDetails.EmailHTML.
        /// </summary>
        public string EmailHTML { get; set; }
    }

    /// <devdoc>
    /// Transmittal general details                
    /// </devdoc>
    public class TransmittalGenrDetails
    {
        /// <devdoc>
        /// Gets or sets the current PW user.
        /// </devdoc>
        /// <value>The current PW user.</value>
        public User CurrentUser { get; set; }
        /// <devdoc>
        /// Gets or sets the pin Project ID.
        /// </devdoc>
        /// <value>The pin Project ID.</value>
        public int PinProjectID { get; set; }
        /// <devdoc>
        /// Link email to object ID.
        /// </devdoc>
        public Dictionary<string, int> LinkEmailWithObjectID { get; set; }
        /// <devdoc>
        /// Reciever email and url.
        /// </devdoc>
        public IDictionary<string, string> RECVemailWithURL { get; set; }
        /// <devdoc>
        /// Other details.
        /// </devdoc>
        public IDictionary<string, string> OtherData { get; set; }
        /// <devdoc>
        /// Gets or sets the expiry date.
        /// </devdoc>
        /// <value>The expiry date.</value>
        public DateTime ExpiryDate { get; set; }
        /// <devdoc>
        /// Transmittal Action type.
        /// </devdoc>
        public TransmittalActionType ActionType { get; set; }
    }
}
