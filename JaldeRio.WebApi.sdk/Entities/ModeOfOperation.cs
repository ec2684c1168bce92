/*
 * Direction of a change: Increment at one or Decrement at two.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum ModeOfOperation
    {
        Increment = 1,
        Decrement = 2
    }
}
