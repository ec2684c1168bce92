/*
 * Favorite flag kept as an enum: Normal at zero, Favorite at one.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum IsFavorite
    {
        Normal = 0,
        Favorite = 1
    }
}
