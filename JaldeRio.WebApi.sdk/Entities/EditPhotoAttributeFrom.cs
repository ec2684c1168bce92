/*
 * Where a photo attribute edit was started from, with None at zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum EditPhotoAttributeFrom
    {
        None = 0,
        Default = 1,
        Slider = 2,
        SearchModeSlider = 3
    }
}
