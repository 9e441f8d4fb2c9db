/*
 * A user's email and mobile, each with a boolean verification flag.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 实名认证：用户的手机、邮箱及其验证状态
    /// </summary>
    public class PersonalInfoViewModel
    {
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public bool EmailVerificationStatus { get; set; }
        public bool IsPhoneVerification { get; set; }
    }
}
