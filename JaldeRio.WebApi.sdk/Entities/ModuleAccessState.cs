/*
 * Access state of a module, None at zero being shown as Undecided; Description holds each display
 * label, and the label for Activated contains a bracketed token in its text.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum ModuleAccessState
    {
        [Description("Undecided")]
        None = 0,

        [Description("Activate")]
        ToBeActivated = 1,

        [Description("Go to [CommonLoginPCModule]")]
        Activated = 2,
        
        [Description("Disabled")]
        Denied = 3,

        [Description("ARCFMigrated")]
        ARCFMigrated = 4

    }
}
