/*
 * Holds one contact row from an import, one property per column, plus flags and a message that
 * record how the row fared. Each property carries an ImportColumn attribute giving a zero-based
 * Index and a header Name. The indexes run from 0 to 26 with no gaps or repeats, so they also fix
 * the column order. ImportColumn only stores those two values and does nothing by itself.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class ContactImportedData
    {
        [ImportColumn(Index = 0, Name = "First Name")]
        public string FirstName { get; set; }
        [ImportColumn(Index = 1, Name = "Middle Name")]
        public string MiddleName { get; set; }
        [ImportColumn(Index = 2, Name = "Last Name")]
        public string LastName { get; set; }
        [ImportColumn(Index = 3, Name = "Company Name")]
        public string CompanyName { get; set; }
        [ImportColumn(Index = 4, Name = "Title")]
        public string Title { get; set; }
        [ImportColumn(Index = 5, Name = "Email")]
        public string Email { get; set; }
        [ImportColumn(Index = 6, Name = "Work Phone")]
        public string PhoneWork { get; set; }
        [ImportColumn(Index = 7, Name = "Work Ph Ext")]
        public string PhoneExt { get; set; }
        [ImportColumn(Index = 8, Name = "Cell Phone")]
        public string PhoneMobile { get; set; }
        [ImportColumn(Index = 9, Name = "Evening Phone")]
        public string PhoneAfterHrs { get; set; }
        [ImportColumn(Index = 10, Name = "Pager")]
        public string Pager { get; set; }
        [ImportColumn(Index = 11, Name = "Fax")]
        public string Fax { get; set; }
        [ImportColumn(Index = 12, Name = "Address1")]
        public string Address1 { get; set; }
        [ImportColumn(Index = 13, Name = "Address2")]
        public string Address2 { get; set; }
        [ImportColumn(Index = 14, Name = "City")]
        public string City { get; set; }
        [ImportColumn(Index = 15, Name = "State")]
        public string State { get; set; }
        [ImportColumn(Index = 16, Name = "Country")]
        public string Country { get; set; }
        [ImportColumn(Index = 17, Name = "Zip Code")]
        public string ZipCode { get; set; }
        [ImportColumn(Index = 18, Name = "Web URL")]
        public string WebURL { get; set; }
        [ImportColumn(Index = 19, Name = "Notes")]
        public string Notes { get; set; }
        /// <summary>
        /// The only numeric column among the contact fields, so a cell's text cannot be kept here
        /// as typed, and an unset value reads as 0.
        /// </summary>
        [ImportColumn(Index = 20, Name = "Years In Business")]
        public int YearsInBusiness { get; set; }
        [ImportColumn(Index = 21, Name = "Project Role")]
        public string ProjectRole { get; set; }
        /// <summary>
        /// These three flags and the two members after them describe the row's outcome rather than
        /// contact data, yet they still carry column indexes 22 to 26.
        /// </summary>
        [ImportColumn(Index = 22, Name = "Is Valid Data")]
        public bool IsValidData { get; set; }
        [ImportColumn(Index = 23, Name = "Is Duplicate")]
        public bool IsDuplicate { get; set; }
        [ImportColumn(Index = 24, Name = "Is Skipped")]
        public bool IsSkipped { get; set; }
        /// <summary>
        /// An int, so it stays 0 when it is never assigned.
        /// </summary>
        [ImportColumn(Index = 25, Name = "Csv Line Number")]
        public int CsvLineNumber { get; set; }
        [ImportColumn(Index = 26, Name = "Validate Message")]
        public string ValidateMessage { get; set; }
    }
    /// <summary>
    /// Allowed only on properties and at most once per property, so each property maps to exactly
    /// one Index and Name pair.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ImportColumn : System.Attribute
    {
        public int Index { get; set; }
        public string Name { get; set; }
    }
}
