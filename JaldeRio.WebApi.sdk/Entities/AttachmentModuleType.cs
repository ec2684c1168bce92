/*
 * Module an attachment belongs to, with None at zero meaning no module.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum AttachmentModuleType
    {
        None = 0,
        Punch = 1,
        RFI = 2,
        Photo = 3,
        Submittal = 4
    }
}
