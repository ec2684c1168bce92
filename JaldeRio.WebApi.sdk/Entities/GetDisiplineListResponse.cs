/*
 * Reply with a List of DocumentDiscipline entries and a DocumentDesc string, both assignable only
 * from inside the SDK's assembly.
 */
using System.Collections.Generic;
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetDisiplineListResponse : ResponseBase
    {
        public List<DocumentDiscipline> disciplineCollectionNameList
        {
            get;
            internal set;
        }
        public string DocumentDesc
        {
            get;
            internal set;
        }
    }
}
