/*
 * Client operating system, numbered from one, so zero matches no member.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum OSType
    {
        Ios = 1,
        Android = 2,
        Mac = 3,
        Windows = 4,
        WindowsTab = 5
    }
}
