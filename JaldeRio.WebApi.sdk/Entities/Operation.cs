/*
 * Declares an enum with a single value, Create, equal to zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum Operation
    {
        Create = 0
    }
}
