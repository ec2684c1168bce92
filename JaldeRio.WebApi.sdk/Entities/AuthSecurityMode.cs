/*
 * Authentication security level, from Normal at zero up to TwoFactor at three.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum AuthSecurityMode
    {
        Normal = 0,
        Strong = 1,
        TwoStep = 2,
        TwoFactor = 3
    }
}
