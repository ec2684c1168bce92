/*
 * Two serializable enums for contact import: whether a matching record is skipped or overwritten,
 * and whether the import is in progress or done.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public enum ContactImportAction
    {
        Skip = 1,
        Overwrite = 2
    }
    [Serializable]
    public enum ContactImportStatus
    {
        WIP = 1,
        DONE = 2
    }
}
