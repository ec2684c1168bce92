global using IMellatiaWebApiRFI = JaldeRio.WebApi.sdk.ISkysiteWebApiRFI;
global using IMellatiaWebApiPunch = JaldeRio.WebApi.sdk.ISkysiteWebApiPunch;
global using IMellatiaWebApiPhoto = JaldeRio.WebApi.sdk.ISkysiteWebApiPhoto;

namespace JaldeRio.WebApi.sdk
{
    // The RFI, punch and photo parts of the api (IMellatia* is the same set under the product's other
    // brand name). Their methods stand in IJaldeRioWebApi.

    public interface ISkysiteWebApiRFI
    {
    }

    /// <summary>
    /// Kept as a named type so the IMellatiaWebApiPunch alias above has a target; it declares no
    /// members.
    /// </summary>
    public interface ISkysiteWebApiPunch
    {
    }

    public interface ISkysiteWebApiPhoto
    {
    }
}
