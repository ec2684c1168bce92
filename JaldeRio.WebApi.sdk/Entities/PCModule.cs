/*
 * Which module a record belongs to, with None at zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum PCModule
    {
        None = 0,
        PWC = 1,
        RENTANO = 2,
        AIMS = 3
    }
}
