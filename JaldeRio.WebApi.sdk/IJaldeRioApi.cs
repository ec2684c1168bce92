namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// The client of the JaldeRio web API that the storage provider drives (its callers use JaldeRioApi itself).
    /// </summary>
    public interface IJaldeRioApi
    {
    }
}
