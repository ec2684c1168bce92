/*
 * Declares two serializable classes, ActivityTracker and ActivitySummary, that have no members.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ActivityTracker
    {
    }

    [Serializable]
    public class ActivitySummary
    {
    }
}
