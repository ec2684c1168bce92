/*
 * Groups ProjectInfo lists: two dictionaries keyed by int, each mapping to a list of projects,
 * plus a flat list. ProjectInfoMin is a separate four-field summary with name, number, id and
 * description.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class ProjectsInAccount
    {
        public Dictionary<int, List<ProjectInfo>> userSelectedProjects { get; set; }

        public Dictionary<int, List<ProjectInfo>> remainingSelectedProjects { get; set; }
        public List<ProjectInfo> ProjectsList { get; set; }
    }

    public class ProjectInfoMin 
     {
         public string ProjectName { get; set; }
         public string ProjectNumber { get; set; }
         public int PINProjectID { get; set; }

         public string ProjectDescription { get; set; }
    }
}
