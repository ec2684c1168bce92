/*
 * Project module, None at zero, then PHOTO through OutLook at one to five; numbering differs from
 * AttachmentModuleType, where Punch is one.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum RENTANOProjectModuleType
    {
        None = 0,
        PHOTO = 1,
        PUNCH = 2,
        RFI = 3,
        Submittal = 4,
        OutLook = 5
    }
}
