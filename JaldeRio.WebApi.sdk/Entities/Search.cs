using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// The items that a bulk action (share, delete, publish) applies to, as the user selected them.
    /// </summary>
    [Serializable]
    public class SelectionParam
    {
        public int PINProjectID { get; set; }
    }

    /// <summary>
    /// What a search looks for.
    /// </summary>
    [Serializable]
    public class SearchCriteria
    {
        /// <summary>
        /// An int, not an enum, so any number passes through without a check.
        /// </summary>
        public int SelectedModule { get; set; }
    }

    /// <summary>
    /// A search as the service takes it: the criteria and the caller's context.
    /// </summary>
    [Serializable]
    public class SearchEntity
    {
        public SearchCriteria Criteria { get; set; }

        /// <summary>
        /// Has no initializer, so it is null until a caller assigns a dictionary.
        /// </summary>
        public IDictionary<string, string> Items { get; set; }
    }

    /// <summary>
    /// A page of search results.
    /// </summary>
    [Serializable]
    public class GlobalSearchEntity
    {
        public PageRange PageRange { get; set; }
    }

    [Serializable]
    public class SolrQueue
    {
    }
}
