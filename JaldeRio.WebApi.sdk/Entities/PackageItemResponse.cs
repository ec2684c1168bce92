/*
 * Reply listing PackageItem entries, assignable only within the SDK's assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PackageItemResponse : ResponseBase
    {
        public PackageItem[] PackageItems { get; internal set; }
    }
}
