/*
 * Recipient field of an email, TO, CC or BCC, numbered one to three; CommunicationRecipientType
 * uses the same numbers and adds Sender at zero.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum OutlookRecipientType
    {
        [Description("TO")]
        TO = 1,
        [Description("CC")]
        CC = 2,
        [Description("BCC")]
        BCC = 3
    }
}
