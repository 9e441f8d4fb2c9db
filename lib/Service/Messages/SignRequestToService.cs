/*
 * Login request holding user name, MD5 password and plain password, all fixed at construction;
 * AccountService's sign check compares only MD5Password with the stored password.
 */
namespace Com.ZenmeTro.Service.Messages
{
    /// <summary>
    /// 登录请求
    /// </summary>
    public class SignRequestToService
    {
        public SignRequestToService(string userName, string md5Password, string password)
        {
            this.UserName = userName;
            this.MD5Password = md5Password;
            this.Password = password;
        }

        public string UserName { get; private set; }

        public string MD5Password { get; private set; }

        public string Password { get; private set; }
    }
}
