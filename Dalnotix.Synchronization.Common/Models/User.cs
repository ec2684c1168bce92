/*
 * Account record for a sync user: id, display name, login, app id, password, PIN, last sync
 * context, active flag, SSO flag and extension fields. A parameterless constructor is provided,
 * and a copy constructor builds a second instance from an existing user by assigning its fields
 * one by one.
 */
namespace Dalnotix.Synchronization.Common.Models
{
    public sealed class User
    {
        public User()
        {
        }

        public User(User u)
        {
            this.UserId = u.UserId;
            this.UserName = u.UserName;
            this.Login = u.Login;
            this.AppId = u.AppId;
            this.Password = u.Password;
            this.PIN = u.Ext_Text_1;
            this.UserLastSyncContext = u.UserLastSyncContext;
            this.IsActive = u.IsActive;
            this.Ext_Text_1 = u.Ext_Text_1;
            this.IsSSOUser = u.Ext_Number_1;
            this.Ext_Number_1 = u.Ext_Number_1;
        }

        public long UserId { get; set; }
        public string UserName { get; set; }
        public string Login { get; set; }
        public long AppId
        { get; set; }
        public string Password { get; set; }
        public string PIN { get; set; }
        public string UserLastSyncContext { get; set; }
        public bool IsActive { get; set; }
        public string Ext_Text_1 { get; set; }
        public long IsSSOUser { get; set; }
        public long Ext_Number_1 { get; set; }
    }
}
