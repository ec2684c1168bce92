using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// XmlSerializer writes the properties below under the names given in their XmlElement
    /// attributes. GetStorageLocationPath has no setter, so it is neither written nor read.
    /// </summary>
    [Serializable]
    [XmlRoot("StorageEntity")]
    public class StorageEntity
    {
        private Int32 _StorageID;
        private String _Path;
        /// <summary>
        /// Backs the Server property but is written as the ServerIP element, so renaming the
        /// property does not change the XML.
        /// </summary>
        private String _ServerIP;
        private String _Description;
        private Int32 _CreateBy;
        /// <summary>
        /// CreateDate and ModifyDate start as DateTime.MinValue when never set.
        /// </summary>
        private DateTime _CreateDate;
        private Int32 _ModifyBy;
        private DateTime _ModifyDate;
        private Boolean _IsCurrent;
            #region Public Properties
        /// <summary>
        /// Has no XmlElement attribute, so it is serialized under its own name, StorageType.
        /// </summary>
        public int StorageType { get; set; }
        /// <summary>
        /// To unique identify the Storage related to the project.
        /// </summary>
        [XmlElement("StorageID", typeof(Int32))]
        public Int32 StorageID
        {
            get
            {
                return _StorageID;
            }
            set
            {
                _StorageID = value;
            }
        }
        /// <summary>
        /// Specify <c>Path</c> of the folder created for the project.
        /// </summary>
        [XmlElement("Path", typeof(String))]
        public String Path
        {
            get
            {
                return _Path;
            }
            set
            {
                _Path = value;
            }
        }
        /// <summary>
        /// Specify Server name of the created storage location i.e. Server Name.
        /// </summary>
        [XmlElement("ServerIP", typeof(String))]
        public String Server
        {
            get
            {
                return _ServerIP;
            }
            set
            {
                _ServerIP = value;
            }
        }
        /// <summary>
        /// Give description corresponding to the created Server or Path.
        /// </summary>
        [XmlElement("Description", typeof(String))]
        public String Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }
        /// <summary>
        /// User who created(owner) the Server or Path.
        /// </summary>
        [XmlElement("CreateBy", typeof(Int32))]
        public Int32 CreateBy
        {
            get
            {
                return _CreateBy;
            }
            set
            {
                _CreateBy = value;
            }
        }
        /// <summary>
        /// Date and time of the creation of the Server or Path.
        /// </summary>
        [XmlElement("CreateDate", typeof(DateTime))]
        public DateTime CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                _CreateDate = value;
            }
        }
        /// <summary>
        /// It indicates the User who modified the Server or Path.
        /// </summary>
        [XmlElement("ModifyBy", typeof(Int32))]
        public Int32 ModifyBy
        {
            get
            {
                return _ModifyBy;
            }
            set
            {
                _ModifyBy = value;
            }
        }
        /// <summary>
        /// Date and time of the modification of the Server or Path.
        /// </summary>
        [XmlElement("ModifyDate", typeof(DateTime))]
        public DateTime ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
                _ModifyDate = value;
            }
        }
        /// <summary>
        /// Flag to indicate which Storage is currently active
        /// </summary>
        [XmlElement("IsCurrent", typeof(Boolean))]
        public Boolean IsCurrent
        {
            get
            {
                return _IsCurrent;
            }
            set
            {
                _IsCurrent = value;
            }
        }

        public string GetStorageLocationPath
        {
            get
            {
                // Builds a UNC path with a trailing backslash: Server "fs01" and Path "docs\p7"
                // give \\fs01\docs\p7\. A null Server or Path is joined as empty text, and a Path
                // that already ends in a backslash ends up with two.
                return @"\\" + Server + @"\" + Path + @"\";
            }
        }

        #endregion
    }
}
