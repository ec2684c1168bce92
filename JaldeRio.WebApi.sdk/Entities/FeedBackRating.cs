/*
 * Feedback rating choices, numbered from one to three.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum FeedBackRating
    {
        Nice = 1,
        Great = 2,
        Disappointed = 3
    }
}
