/*
 * Kinds of application notice, each carrying a readable label in its Description attribute for
 * display.
 */
using System.ComponentModel;
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum AppNoticeType
    {
        [Description("Outage")]
        Outage = 1,
        [Description("Announcement")]
        Announcement = 2,
        [Description("Upgrade available")]
        UpgradeAvailable = 3
    }
}
