/*
 * Holds one verification code record, with property names that match the lowercase columns the
 * code lookups select.
 */
using System;

namespace Com.ZenmeTro.Member
{
    /// <summary>
    /// 发往用户手机/邮箱的验证码
    /// </summary>
    public class ValidateCodeUser
    {
        public long id { get; set; }
        public string code { get; set; }
        public DateTime inputTime { get; set; }
        public int type { get; set; }
    }
}
