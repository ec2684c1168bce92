/*
 * Unit for a cache duration, from milliseconds up to years, with None at zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum MemcacheDurationUnit
    {
        None = 0,
        MiliSecond = 1,
        Second = 2,
        Minute = 3,
        Hour = 4,
        Day = 5,
        Month = 6,
        Year = 7
    }
}
