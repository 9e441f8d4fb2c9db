using System;
using Com.ZenmeTro.Member;

namespace Com.ZenmeTro.Service.Member
{
    public interface IPersonalInfoService
    {
        ValidateCodeUser GetMobileValidateCode_User(string mobile, int type);
        int UpdateMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type);
        void AddMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type);
        ValidateCodeUser GetEmailValidateCode_User(string email, int type);
        int UpdateEmailValidateCode_User(string email, string code, DateTime inputTime, int type);
        void AddEmailValidateCodeUser(string email, string code, DateTime inputTime, int type);
    }
}
