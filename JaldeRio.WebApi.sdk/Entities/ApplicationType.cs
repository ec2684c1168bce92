/*
 * Two application kinds numbered from one, so zero matches no member.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum ApplicationType
    {
        InfoLink = 1,
        ProjectLink = 2
    }
}
