/*
 * One code sent to a mobile number, stored with a long id and its InputTime as a DateTime.
 */
using System;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 手机验证码(活动注册)
    /// </summary>
    public class MobileValidateCodeViewModel
    {
        public long Id { get; set; }
        public string Mobile { get; set; }
        public string Code { get; set; }
        public DateTime InputTime { get; set; }
    }
}
