/*
 * Six independent counts of projects by category: guest, favourite, private, public, pending share
 * and accepted share. ProjectInfo carries the same six counts.
 */
using System;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ProjectCount
    {
        public int GuestProjectCount { get; set; }

        public int FavouriteProjectCount { get; set; }

        public int PrivateProjectCount { get; set; }

        public int PublicProjectCount { get; set; }

        public int PendingShareProjectCount { get; set; }

        public int AcceptedShareProjectCount { get; set; }
    }
}
