/*
 * Reads single fields of a stored user record by id through the repository on
 * SyncFrameworkInitializer.DbHelper, and exposes logout and the provider's current user name. The
 * string lookups return null when no user has that id, and an empty string when the lookup throws
 * after logging the error at debug level. The boolean lookup returns false in both cases.
 */
using System;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.DAL.Common;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    public class UserHelper
    {
        public string GetUserNameById(int userid)
        {
            try
            {
                var user = SyncFrameworkInitializer.DbHelper.UserRepository.GetById(userid);
                if (user != null)
                    return user.UserName;
                return null;
            }
            catch (Exception e)
            {
                Log.WriteLog(e, Severity.Debug);
                return string.Empty;
            }
        }

        public bool GetUserSSOEnableStausById(int userid)
        {
            try
            {
                var user = SyncFrameworkInitializer.DbHelper.UserRepository.GetById(userid);
                if (user != null)
                    return (user.IsSSOUser > 0) ? true : false;
                return false;

            }
            catch (Exception e)
            {
                Log.WriteLog(e, Severity.Debug);
                return false;
            }
        }

        public string GetUserLoginById(int userid)
        {
            try
            {
                var user = SyncFrameworkInitializer.DbHelper.UserRepository.GetById(userid);
                if (user != null)
                    return user.Login;
                return null;
            }
            catch (Exception e)
            {
                Log.WriteLog(e, Severity.Debug);
                return string.Empty;
            }
        }

        public string GetUserPINById(int userid)
        {
            try
            {
                var user = SyncFrameworkInitializer.DbHelper.UserRepository.GetById(userid);
                if (user != null)
                    return user.PIN;
                return null;
            }
            catch (Exception e)
            {
                Log.WriteLog(e, Severity.Debug);
                return string.Empty;
            }
        }

        public bool LogoutUser(bool unlink = false)
        {
            // unlink is passed through unchanged, and the result is whatever Logout returns.
            return SyncFrameworkInitializer.Logout(unlink);
        }

        public string UserName
        {
            get
            {
                try
                {
                    // Null when there is no provider or no current user; an empty string if
                    // reading them throws.
                    return SyncFrameworkInitializer.Provider != null && SyncFrameworkInitializer.Provider.User != null ? SyncFrameworkInitializer.Provider.User.UserName : null;
                }
                catch (Exception e)
                {
                    Log.WriteLog(e, Severity.Debug);
                    return string.Empty;
                }
            }
        }
    }
}
