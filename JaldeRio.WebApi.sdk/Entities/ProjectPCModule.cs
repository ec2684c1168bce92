/*
 * Links one PCModule to a project by PINProjectID, with IsActive held as an int and the creator's
 * id.
 */
using System;
using JaldeRio.WebApi.sdk.Entities;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ProjectPCModule
    {
        public PCModule PCModuleId { get; set; }
       
        public int IsActive { get; set; }

        public int PINProjectID { get; set; }

        public int CreateBy { get; set; }
    }
}
