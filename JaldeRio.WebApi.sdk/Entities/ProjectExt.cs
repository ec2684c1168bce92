/*
 * Extended project settings: accessibility, password protection, document sorting, hyperlink,
 * auto-publish, billing and email options for one project. EncryptedAccessibilityType is the one
 * computed member, and it falls back to an encoded form of AccessibilityType until a non-empty
 * value is set.
 */
using System;
using JaldeRio.WebApi.sdk.Common;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ProjectExt
    {
        public int PINProjectID { get; set; }
        public AccessibilityType AccessibilityType { get; set; }
        private string _EncryptedAccessibilityType;
        public string EncryptedAccessibilityType
        {
            get
            {
                // An assigned non-empty string wins. Null or empty falls back to EncriptInt of the
                // enum's hash code, recomputed on each read, so the result follows later changes
                // to AccessibilityType.
                return string.IsNullOrEmpty(_EncryptedAccessibilityType)
                    ? AccessibilityType.GetHashCode().EncriptInt()
                    : _EncryptedAccessibilityType;
            }
            set { _EncryptedAccessibilityType = value; }
        }

        public string ProjectPassword { get; set; }
        /// <summary>
        /// The plain and encrypted passwords are separate stored strings; setting one does not
        /// update the other.
        /// </summary>
        public string EncryptedProjectPassword { get; set; }
        public bool IsPasswordProtected { get; set; }

        public int CreateBy { get; set; }

        public string RENTANODocumentSortOption { get; set; }

        public bool AutoHyperlinkEnabled { get; set; }

        public bool IsAutoPublishEnabled { get; set; }

        public string RENTANOMellatiaApp360Setting { get; set; }

        public int HyperlinkNavOption { get; set; }

        public int DefaultBillingOption { get; set; }

        public string  DefaultEmail { get; set; }
    }
}
