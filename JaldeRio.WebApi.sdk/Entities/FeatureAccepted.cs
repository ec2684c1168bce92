/*
 * Holds one member, numbered one, naming a feature whose acceptance is recorded.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum FeatureAccepted
    {
        IsRENTANOWhatNewFeatureAccepted = 1
    }
}
