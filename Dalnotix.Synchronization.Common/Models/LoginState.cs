using System;

namespace Dalnotix.Synchronization.Common.Models
{
  /// <summary>
  /// Login state
  /// </summary>
  [Serializable]
  public enum LoginState
  {
    None,
    LoggedInLocal,  // Local only login
    LoggedInRemote,   // Remote only login
    /// <summary>
    /// LoggedOut jumps to 4, so 3 is unused and NetworkError through AnotherAccount are 5 to 8.
    /// </summary>
    LoggedOut = 4,
    NetworkError,    // Generic error
    AuthenticationFailure,    // Authentication error
    LoggedInRemoteANDFullyAuthenticated,
    AnotherAccount,  // another user's account is linked to this client

    NotLoggedIn = None,
    NetworkUnAvailable = LoggedInLocal,
    UnAuthorized = LoggedInRemote,  // PIN still to be verified
    Expired = LoggedOut,
    Failed = AuthenticationFailure,
    FullyAuthenticated = LoggedInRemoteANDFullyAuthenticated,
  }
}
