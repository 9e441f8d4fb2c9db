/*
 * Contract for personal-info operations: storing and reading time-stamped validation codes for
 * mobile and email, reading a user's personal info, and binding, unbinding or changing the phone
 * and email tied to a user name.
 */
using System;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Member
{
    public interface IPersonalInfoService
    {
        /// <summary>
        /// Every validation-code method takes the same mobile-or-email plus integer type pair as
        /// its key.
        /// </summary>
        ValidateCodeUser GetMobileValidateCode_User(string mobile, int type);
        int UpdateMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type);
        void AddMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type);
        ValidateCodeUser GetEmailValidateCode_User(string email, int type);
        int UpdateEmailValidateCode_User(string email, string code, DateTime inputTime, int type);
        void AddEmailValidateCodeUser(string email, string code, DateTime inputTime, int type);
        PersonalInfoViewModel GetPersonalInfo(string userName);
        bool IsPhoneUser(string mobile);
        int PhoneUserRelate(string mobile, string userName);
        int PhoneUserUnBind(string userName);
        bool EmailUserRelate(string email, string userName);
        bool EmailUserUnBind(string userName);
        int EditPersonalEmail(string newEmail, string userName);
    }
}
