/*
 * Role of a party in a message: Sender at zero, then TO, CC and BCC.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum CommunicationRecipientType
    {
        Sender=0,
        TO = 1,
        CC = 2,
        BCC = 3
    }
    
}
