/*
 * Plain data holders for publishing sessions and resource prices. PublishPageModel bundles one
 * page of a publish view: the paging numbers, the session's detail, the staged documents with
 * their revisions and disciplines, and a SyncFiles string. ResourcePricing is the only class here
 * marked Serializable, and it is the row type of GetResourcePricingResponse.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Session date and time are kept as separate strings, so no parsing or time zone is applied
    /// here. Status, option and accessibility values are plain ints.
    /// </summary>
    public class PublishSessionDetail
    {
        public int index { get; set; }
        public string SessionID { get; set; }
        public string SessionName { get; set; }
        public string SessionUserName { get; set; }
        public string SessionDate { get; set; }
        public string SessionTime { get; set; }
        public int SessionStatus { get; set; }
        public decimal CompletionPercent { get; set; }
        public int CompletionStatus { get; set; }
        public int DocumentCount { get; set; }
        public int PublishingOption { get; set; }
        public string PINProjectID { get; set; }
        public string ProjectFolderID { get; set; }
        public int AccessibilityType { get; set; }
        public bool IsPasswordProtected { get; set; }
        public string ProjectName { get; set; }
        public string FolderName { get; set; }
    }

    public class PublishSessionDocument
    {
        public string FileName { get; set; }
        public string FileSize { get; set; }
    }

    /// <summary>
    /// Paging counters set by whoever builds the page. Nothing here checks that RowStartPos stays
    /// at or below RowEndPos.
    /// </summary>
    public class PublishPageDetails
    {
        public int LastPage { get; set; }
        public int Nextpage { get; set; }
        public int TotalRecordCount { get; set; }
        public int RowStartPos { get; set; }
        public int RowEndPos { get; set; }
    }

    public class PublishPageModel
    {
        public PublishPageDetails PublishPageInfo { get; set; }
        public PublishSessionDetail SessionDetail { get; set; }
        public List<TMPProjectDocument> Documents { get; set; }
        public List<DocumentRevision> DocumentRevisions { get; set; }
        public List<DocumentDiscipline> DocumentDisciplines { get; set; }
        public string SyncFiles { get; set; }
    }

    /// <summary>
    /// One price row. UnitPrice is decimal, so amounts keep exact decimal digits, and the currency
    /// symbol and code travel with each row.
    /// </summary>
    [Serializable]
    public class ResourcePricing
    {
        public int ResourcePriceID { get; set; }
        public int ResourceType { get; set; }
        public string Description { get; set; }
        public int StartRange { get; set; }
        public int EndRange { get; set; }
        public string UnitOfQuantity { get; set; }
        public decimal UnitPrice { get; set; }
        public int Ordinal { get; set; }
        public bool IsActive { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public string Remarks { get; set; }
        public string CurrencySymbol { get; set; }
        public string CurrencyCode { get; set; }
        public int CountryID { get; set; }
    }
}
