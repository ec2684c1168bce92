using System;

namespace Dalnotix.Synchronization.Common.Models
{
  [Serializable] //for the purpose of serializing in the form
  public enum UploadPreference
  {
    /// <summary>
    /// AllowAll is zero, so an unset preference reads as AllowAll.
    /// </summary>
    AllowAll,
    AllowSelected,
    IgnoreSelected,

    AllFiles = AllowAll,
  }
}
