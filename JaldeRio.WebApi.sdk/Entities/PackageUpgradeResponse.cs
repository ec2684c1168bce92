/*
 * Reply carrying one PackageUpgrade through an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PackageUpgradeResponse : ResponseBase
    {
        public PackageUpgrade PackageUpgrade { get; internal set; }
    }
}
