/*
 * Login result; in AccountService failures carry Message and successes carry Account with the user
 * name.
 */
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Messages
{
    /// <summary>
    /// 登录结果
    /// </summary>
    public class SignResponseFromService
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public MemberViewModel Account { get; set; }
    }
}
