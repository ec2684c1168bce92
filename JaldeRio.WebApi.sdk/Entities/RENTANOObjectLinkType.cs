/*
 * Kind of object a link points to, each carrying its display label in the Description attribute.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum RENTANOObjectLinkType
    {
        [Description("Forget Password")]
        ForgetPassword=1,
        [Description("Project")]
        Project=2,
        [Description("Project Folder")]
        ProjectFolder = 3

    }
}
