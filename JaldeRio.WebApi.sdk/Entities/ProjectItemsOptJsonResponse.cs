/*
 * Response listing project folders and documents as sequences, with a PageRange, a status,
 * separate folder and document counts and a total record count; all setters are internal.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
public class ProjectItemsOptJsonResponse : ResponseBase
{
   public IEnumerable<ProjectFolderOpt> Folders {get;internal set;}
   public IEnumerable<DocumentOpt> Documents {get;internal set;}
   public PageRange PageRange {get;internal set;}
   public ResponseStatus Status  {get;internal set;}
   public int DocumentCount {get;internal set;}
   public int FolderCount {get;internal set;}
	public int TotalRecordCount { get; internal set; }
   }
}
