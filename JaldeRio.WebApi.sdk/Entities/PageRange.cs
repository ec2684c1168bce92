/*
 * Carries paging markers and a content range string; nothing here checks that Previous, Next and
 * Last are in order.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PageRange
    {
        public int Previous { get; set; }
        public int Next { get; set; }
        public int Last { get; set; }
        public string ContentRange { get; set; }
    }
}
