/*
 * Declares validation-code storage for mobile numbers and email addresses, each keyed by the
 * address and an int type, with separate read, update and add methods. It also declares reads of
 * personal info and int-returning calls that relate or unbind a phone or email for a user name,
 * plus an email edit.
 */
using System;
using System.Data;

namespace Com.ZenmeTro.Member
{
    public interface IPersonalInfoRepository
    {
        DataTable GetMobileValidateCode_User(string mobile, int type);
        int UpdateMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type);
        int AddMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type);
        DataTable GetEmailValidateCode_User(string email, int type);
        int UpdateEmailValidateCode_User(string email, string code, DateTime inputTime, int type);
        int AddEmailValidateCodeUser(string email, string code, DateTime inputTime, int type);
        DataTable GetPersonalInfo(string userName);
        int IsPhoneUser(string mobile);
        int PhoneUserRelate(string mobile, string userName);
        int PhoneUserUnBind(string userName);
        int EmailUserRelate(string email, string userName);
        int EmailUserUnBind(string userName);
        int EditPersonalEmail(string newEmail, string userName);
    }
}
