/*
 * License user kind: None at zero, then Employee, Guest and Contact.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum RENTANOLicUserType
    {
        None = 0,
        Employee = 1,
        Guest = 2,
        Contact = 3
    }
}
