/*
 * Same shape as GetDisiplineListResponse, but the list property is named disciplineNameList. Both
 * members have internal setters.
 */
using System.Collections.Generic;
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetDisiplineResponse:ResponseBase
    {
        public List<DocumentDiscipline> disciplineNameList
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
