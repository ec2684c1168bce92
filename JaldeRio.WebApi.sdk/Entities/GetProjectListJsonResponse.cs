/*
 * Two project list replies with the same paging, record count, permission and view members.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetProjectListJsonResponse : ResponseBase
    {
        /// <summary>
        /// Holds the project list as one string rather than typed objects. Nothing in this class
        /// parses it.
        /// </summary>
        public string Projects
        {
            get;
            set;
        }
        public PageRange PageRange
        {
            get;
            set;
        }
        public int TotalRecordCount { get; set; }
        public bool HaveProjects { get; set; }
        public bool HaveCreatePermission { get; set; }
        /// <summary>
        /// ActiveTab and ActiveView are plain ints, and this class gives no meaning to their
        /// values.
        /// </summary>
        public int ActiveTab { get; set; }
        public int ActiveView { get; set; }

    }

    /// <summary>
    /// Same members as the class above, except that Projects is a typed ProjectInfoOpt array.
    /// </summary>
    [System.Serializable]
    public class GetProjectListOptJsonResponse : ResponseBase
    {
        public ProjectInfoOpt[] Projects
        {
            get;
            set;
        }
        public PageRange PageRange
        {
            get;
            set;
        }
        public int TotalRecordCount { get; set; }
        public bool HaveProjects { get; set; }
        public bool HaveCreatePermission { get; set; }
        public int ActiveTab { get; set; }
        public int ActiveView { get; set; }
    }
}
