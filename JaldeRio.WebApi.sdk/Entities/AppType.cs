/*
 * Identifies which client application a notice or setting targets; the Description attribute holds
 * the short display label, so the first member shows as All rather than its long name.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum AppType
    {
        [Description("All")]
        SkysiteAllApplication = 1,
        [Description("Web")]
        SkysiteWebApplication = 2,
        [Description("Desktop")]
        SkysiteWindowsDesktopApplication = 3,
        [Description("Mac")]
        SkysiteMacDesktopApplication = 4,
        [Description("Device")]
        SkysiteDeviceSyncApplication = 5
    }
}
