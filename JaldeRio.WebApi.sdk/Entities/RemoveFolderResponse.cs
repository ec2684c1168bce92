/*
 * Response adding no members to those inherited from ResponseBase.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class RemoveFolderResponse : ResponseBase
    {
    }
}
