/*
 * Declares an enum with a single value, DoNotDuplicate, equal to zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum Duplicate
    {
        DoNotDuplicate = 0
    }
}
