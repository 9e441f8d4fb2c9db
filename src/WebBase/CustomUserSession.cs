/*
 * Static helpers that record and remove the signed-in user through HttpContext.Current. ReLogin
 * stores the name under the "Envoy" session key and issues a forms-authentication cookie valid for
 * 30 minutes. LogOut clears the session, signs out of forms authentication and expires every
 * cookie the request carried. These helpers need a request thread with session state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    ///     自定义 User Session
    /// </summary>
    public static class CustomUserSession
    {
        /// <summary>
        /// 为当前Session 赋值
        /// </summary>
        /// <returns></returns>
        public static string ReLogin(string userName)
        {
            // An empty name returns "" and writes nothing; otherwise the name is returned
            // unchanged.
            if (string.IsNullOrEmpty(userName))
                return string.Empty;

            SetUserSession(userName); // 在Session中记录已登录用户

            return userName;
        }

        /// <summary>
        /// 记录已登录用户
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        private static bool SetUserSession(string userName)
        {
            if (string.IsNullOrEmpty(userName))
                return false;
           
            HttpContext.Current.Session["Envoy"] = userName;
            AddSsoExpiresTime(userName);                               
            return true;
        }

        public static void AddSsoExpiresTime(string userName)
        {
             // A persistent version-1 ticket with the user name as both name and user data, valid
             // for 30 minutes from now. Its encrypted form becomes the forms cookie with the same
             // expiry, so each call slides the login window.
             var ticket = new FormsAuthenticationTicket(1,                                                  //版本 
                userName,                                            //用户名称    
                DateTime.Now,                                 //Cookie建立时间 
                DateTime.Now.AddMinutes(30),                  // Expire Time 
                true,                                        //持久化 
                userName);     //userdata 
            string encTicket = FormsAuthentication.Encrypt(ticket);
            var formCookie = new HttpCookie(FormsAuthentication.FormsCookieName, encTicket);
            formCookie.Expires = DateTime.Now.AddMinutes(30); // Cookie的失效时间 
            HttpContext.Current.Response.Cookies.Add(formCookie); //发到客户端 

        }

        /// <summary>
        /// 登出
        /// </summary>
        public static void LogOut()
        {
            HttpContext.Current.Session.Clear();
            FormsAuthentication.SignOut();

            //本站cookie过期
            DateTime yesterday = DateTime.Today.AddDays(-20);
            // All is used only to loop, since the lambda always returns true, so every request
            // cookie is visited. Each gets an expiry 20 days before today, on the response cookie
            // if one exists or on a new empty cookie of that name.
            HttpContext.Current.Request.Cookies.AllKeys.All(o =>
            {
                if (HttpContext.Current.Response.Cookies.AllKeys.Contains(o))
                    HttpContext.Current.Response.Cookies[o].Expires = yesterday;
                else
                {
                    HttpCookie p = new HttpCookie(o);
                    p.Expires = yesterday;
                    HttpContext.Current.Response.Cookies.Add(p);
                }
                return true;
            });
        }
    }
}
