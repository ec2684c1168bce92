/*
 * Module whose data is exported; Documents is zero, the enum's default value.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum ExportModuleType
    {
        Documents = 0,
        Punch = 1,
        Photos = 2,
        RFI = 3,
        Submittal = 4,
        Outlook = 5
    }
}
