/*
 * Response types for document details, per-object permissions and folder and document moves, each
 * built on ResponseBase.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class GetDocumentDetailsResponse : ResponseBase
    {
        public Document Document
        {
            get;
            // The internal setter lets only this assembly fill Document; code outside it can only
            // read it.
            internal set;
        }
    }

    public class PermissionOnObject
    {
        public int ObjectID { get; set; }
        public Permission permission { get; set; }
    }

    public class GetMultiplePermissionResponse : ResponseBase
    {
        public IEnumerable<PermissionOnObject> Permissions { get; set; }
    }

    public class MoveFolderResponse : ResponseBase
    {
        public int id { get; set; }
    }

    public class MoveDocumentResponse : ResponseBase
    {
        public int id { get; set; }
    }
}
