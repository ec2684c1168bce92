/*
 * Declares two serializable classes with no members.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class PunchRecipientReportxml
    {
    }

    [Serializable]
    public class PunchCommentReportxml
    {
    }
}
