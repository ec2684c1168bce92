/*
 * Serializable set of feature flags, each a plain bool auto-property that reads false on a new
 * instance until it is assigned.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class PackagePermission
    {
        /// <summary>
        /// Unlike RENTANOPermission, these flags have no nullable backing fields, so an unset flag
        /// and one set to false are indistinguishable, even after serialization.
        /// GetProjectPermissionListResponse carries an instance of this class beside its
        /// RENTANOPermission.
        /// </summary>
        public bool AdvanceMarkup { get; set; }
        public bool AutoHyperlink { get; set; }
        public bool ProjectShare { get; set; }
        public bool RFIManagement { get; set; }
        public bool PhotoManagement { get; set; }
        public bool PunchManagement { get; set; }
        public bool SubmittalManagement { get; set; }
        public bool PreQual { get; set; }
        public bool ITB { get; set; }
        public bool CustomUrlAndBranding { get; set; }
        public bool OutlookIntegration { get; set; }
        public bool PrintCenterServices { get; set; }
        public bool FullAPIAccess { get; set; }
        public bool CustomSoftwareIntegration { get; set; }
        public bool CustomWorkflows { get; set; }
        public bool Others { get; set; }
        public bool EmailArchive { get; set; }
        public bool AddMultipleFileTypes { get; set; }
        public bool CustomLoginPage { get; set; }
        public bool Publish { get; set; }
        public bool Viewer { get; set; }
        public bool ActivityTracking { get; set; }
        public bool ContentSearch { get; set; }
        public bool Unlimitedsheets { get; set; }
        public bool NoStoragelimits { get; set; }
        public bool SimpleFileSharing { get; set; }
        public bool ProjectShareWithPermission { get; set; }
    }
}
