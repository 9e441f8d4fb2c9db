/*
 * Contract implemented by AccountRepository, covering user lookup and creation, WeiXin binding and
 * subscriptions, login records, free-member applications, large-stock authorization, company name
 * and the mobile validation code.
 */
using System;
using System.Data;

namespace Com.ZenmeTro.Member.Member
{
    public interface IAccountRepository
    {
        int RepeaterUserName(string userName);
        string HavePhoneUser(string mobile);
        DataTable GetUser(string userName);

        DataTable GetUsersByPhone(string mobile);

        int AddUser(string userName, string md5Password, string mobile, string email, bool isPhoneVerification);

        int BindWeiXinUser(string openId, string userName);

        int GetLoginFailCount(string userName, DateTime since);

        int SaveLoginRecord(string userName, int status, string ip, string channel);

        DataTable GetSubscribeMsg(string openId, int msgType);

        int SaveSubscribeMsg(string openId, int msgType, int subscribe);

        int GetFreeMemberApplyCount(string userName);

        int AddFreeMemberApply(string userName, int type);

        DataTable GetLargeStockSet(int id);

        int RequestAuthorizationLargeStockSet(int id, string ip);
        DataTable GetWeiXinRQCodeScene(string sceneId);

        int UpdateCompanyName(string userName, string companyName);

        DataTable GetMobileValidateCode(string mobile);

        /// <summary>
        /// In AccountRepository an id &gt; 0 updates that row and any other id inserts a type-0
        /// row, so pass the id GetMobileValidateCode returned.
        /// </summary>
        int SaveMobileValidateCode(long id, string mobile, string code, DateTime inputTime);
    }
}
