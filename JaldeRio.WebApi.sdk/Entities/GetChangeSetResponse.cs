/*
 * A page of ChangeItem entries with its PageRange, both with internal setters, plus ChangeContext
 * and IsLinked, which anyone can set.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetChangeSetResponse : ResponseBase
    {
        public ChangeItem[] ChangeSet
        {
            get;
            internal set;
        }

        public string ChangeContext { get; set; }

        public bool IsLinked { get; set; }

        public PageRange PageRange
        {
            get;
            internal set;
        }
    }
}
