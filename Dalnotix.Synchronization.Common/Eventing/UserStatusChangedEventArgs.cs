/*
 * Reports to EventManager.UserStatusChanged handlers which user, by id, moved to which LoginState;
 * both values are fixed at construction.
 */
using System;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.UserStatusChanged
  /// </summary>
  public class UserStatusChangedEventArgs : EventArgs
  {
    public UserStatusChangedEventArgs(long userId, LoginState status)
    {
      UserId = userId;
      Status = status;
    }

    public long UserId { get; private set; }
    public LoginState Status { get; private set; }
  }
}
