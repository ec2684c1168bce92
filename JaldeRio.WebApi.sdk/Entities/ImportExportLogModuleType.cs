/*
 * Module that an import or export log entry belongs to, numbered one to eight; each Description
 * repeats the member name, so the label and ToString give the same text.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum ImportExportLogModuleType
    {
        [Description("RFI")]
        RFI = 1,
        [Description("Submittal")]
        Submittal = 2,
        [Description("Contact")]
        Contact = 3,
        [Description("SendLink")]
        SendLink = 4,
        [Description("Document")]
        Document = 5,
        [Description("Share")]
        Share = 6,
        [Description("MoveFolder")]
        MoveFolder = 7,
        [Description("MoveFile")]
        MoveFile = 8
    }
}
