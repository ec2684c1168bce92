using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side Workspace.cs
    /// </summary>
    [Serializable]
    public class Workspace
    {

        /// <summary>
        /// Gets or sets the pwuserid
        /// </summary>
        public int PWUserID { get; set; }


        /// <summary>
        /// Gets or sets the pwaccountid
        /// </summary>
        public int PWAccountID { get; set; }


        /// <summary>
        /// Gets or sets the project id
        /// </summary>
        public int PINProjectID { get; set; }


        /// <summary>
        /// Gets or sets the user identifier
        /// </summary>
        public string AbacusUserID { get; set; }

        /// <summary>
        /// Gets or sets the pin number identifier as we are calling them for shared projects
        /// </summary>
        public string AbacusPinNumber { get; set; }


        /// <summary>
        /// Gets or sets the user name guid
        /// </summary>
        public Guid ContactIdentifier { get; set; }


        /// <summary>
        /// Holds the default project folder id
        /// </summary>
        public int DefaultFolderID { get; set; }

        /// <summary>
        /// Gets or sets the admin status - in workspace , can be used for pin based security
        /// </summary>
        public bool IsAdmin { get; set; }

        /// <summary>
        /// Gets or sets the pinned statuses
        /// </summary>
        public Byte Status { get; set; }
    }
}
