/*
 * Two lists of project ids, favourites and guest projects; nothing here stops an id from appearing
 * in both.
 */
using System;
using System.Collections.Generic;
using JaldeRio.WebApi.sdk.Entities;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class UserProjects
    {
        public List<int> FavouriteProjectIds {get;set;}

        public List<int> GuestProjectIds { get; set; }
    }
}
