/*
 * Adds no members; it carries only what ResponseBase provides.
 */
using System;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class RenameFolderResponse : ResponseBase
    {

    }
}
