/*
 * Category of a folder, with General at zero as the default; each Description repeats the member
 * name except Email, which displays as Project emails.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum FolderType
    {
        [Description("General")]
        General = 0,
        [Description("LatestDrawing")]
        LatestDrawing = 1,
        [Description("FilesTOARC")]
        FilesTOARC = 2,
        [Description("DropFiles")]
        DropFiles = 3,
        [Description("Photos")]
        Photos = 4,
        [Description("Project emails")]
        Email = 5
    }
}
