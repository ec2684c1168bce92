/*
 * Pairs an untyped Items dictionary, a new Hashtable by default, with an ItemCount that this class
 * never ties to Items.Count.
 */
using System.Collections;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class DataContext
    {
        public IDictionary Items { get; set; }

        public long ItemCount { get; set; }

        public DataContext()
        {
            this.Items = new Hashtable();
        }
    }
}
