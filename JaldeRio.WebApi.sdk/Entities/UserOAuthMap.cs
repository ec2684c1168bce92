/*
 * Serializable row tying a user to an OAuth provider, with the linked email, connection and
 * deletion flags and a mapping object.
 */
using System;
namespace JaldeRio.WebApi.sdk.Entities
{
  [Serializable]
  public class UserOAuthMap : ResponseBase
  {
    public int RENTANOUserOAuthSPMapID { get; set; }

    public int PWUserID { get; set; }

    public int OAuthSPID { get; set; }

    public bool IsConnected { get; set; }

    public string OAuthEmail { get; set; }

    public bool IsDeleted { get; set; }

    public UserMap IsMapped { get; set; }
  }
}
