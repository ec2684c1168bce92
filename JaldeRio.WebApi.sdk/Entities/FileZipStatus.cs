/*
 * State of building a zip of files, with NotAvailable at zero as the default value.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum FileZipStatus
    {
        NotAvailable = 0,
        InProcess = 1,
        Available = 2,
        Failed = 3,
        Stop = 4,
        Modified = 5,
        InitializeFiles = 6,
        InitializeZip = 7
    }
}
