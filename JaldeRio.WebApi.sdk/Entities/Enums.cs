/*
 * Declares small option enums: a data store choice, package types, account statuses and payment
 * modes, report periods, project accessibility and extra-authentication steps. Most values are
 * explicit and start at 1.
 */
namespace JaldeRio.WebApi.sdk.Entities
{ 
    public enum ActiveDb
    {
        SQL = 1,
        BigData = 2
    }
    
    public enum AccountPackageType
    {
        Trial = 1,
        Demo = 2,
        Standard = 3,
        Custom = 4,
        AddOn = 5,
        Renwal = 6,
        RENTANOFree = 7,
        RENTANOStandard= 8,
        RENTANOCloud = 9,
        /// <summary>
        /// ARCSkysite has no initializer, so it follows RENTANOCloud and equals 10.
        /// </summary>
        ARCSkysite,
    }

    public enum AccountStatus
    {
        None = -1,
        /// <summary>
        /// Received is 0, so default(AccountStatus) is Received, not None (-1).
        /// </summary>
        Received = 0,
        Approved = 1,
        OnHold = 2,
        Closed = 3,
        InActive = 4,
        NA = 5
    }

    public enum AccountPaymentMode
    {
        Invoice = 1,
        Card = 2
    }

    public enum ActivityReportFilter
    {
        LastLogin = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4,
        Custom = 5
    }

    /// <summary>
    ///     Project Accessibility
    /// </summary>
    public enum AccessibilityType
    {
        PublicProject = 1,
        PrivateProject = 2
    }

    /// <summary>
    ///     AdditionalPasswordAuthentication TypeE
    /// </summary>
    public enum AdditionalAuthType
    {
        UpdatePassword = 1,
        UpdatePIN = 2,
        ValidatePIN = 3,
        PasswordExpired = 4,
        ARCFacilityMigrated=5
    }
}
