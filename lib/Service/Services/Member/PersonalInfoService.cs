/*
 * Wraps the personal-info repository for validation codes and for binding or unbinding a user's
 * phone and email. Mobile and email codes each have Get, Update and Add methods. The Get methods
 * map the first row through ToValidateCode and return null when there is none, so null signals no
 * stored code for that address and type. GetPersonalInfo maps one user row. The remaining methods
 * return the repository's int either unchanged or as a comparison with zero.
 */
using System;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services.Member
{
    public class PersonalInfoService : IPersonalInfoService
    {
        private readonly IPersonalInfoRepository _personalInfoRepository;

        public PersonalInfoService(IPersonalInfoRepository personalInfoRepository)
        {
            this._personalInfoRepository = personalInfoRepository;
        }

        public ValidateCodeUser GetMobileValidateCode_User(string mobile, int type)
        {
            return ToValidateCode(this._personalInfoRepository.GetMobileValidateCode_User(mobile, type));
        }

        /// <summary>
        /// Returns the repository's int unchanged for the caller to test, as
        /// UpdateEmailValidateCode_User does below.
        /// </summary>
        public int UpdateMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type)
        {
            return this._personalInfoRepository.UpdateMobileValidateCodeUser(mobile, code, inputTime, type);
        }

        public void AddMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type)
        {
            this._personalInfoRepository.AddMobileValidateCodeUser(mobile, code, inputTime, type);
        }

        public ValidateCodeUser GetEmailValidateCode_User(string email, int type)
        {
            return ToValidateCode(this._personalInfoRepository.GetEmailValidateCode_User(email, type));
        }

        public int UpdateEmailValidateCode_User(string email, string code, DateTime inputTime, int type)
        {
            return this._personalInfoRepository.UpdateEmailValidateCode_User(email, code, inputTime, type);
        }

        public void AddEmailValidateCodeUser(string email, string code, DateTime inputTime, int type)
        {
            this._personalInfoRepository.AddEmailValidateCodeUser(email, code, inputTime, type);
        }

        public PersonalInfoViewModel GetPersonalInfo(string userName)
        {
            // Returns null when no row matches. The two verification flags go through
            // Convert.ToBoolean, which treats any nonzero number as true and throws on DBNull.
            return this._personalInfoRepository.GetPersonalInfo(userName).Rows.Cast<DataRow>().Select(row => new PersonalInfoViewModel
            {
                UserName = row["user_name"].ToString(),
                Email = row["Email"].ToString(),
                Mobile = row["Mobile"].ToString(),
                EmailVerificationStatus = Convert.ToBoolean(row["EmailVerificationStatus"]),
                IsPhoneVerification = Convert.ToBoolean(row["IsPhoneVerification"])
            }).FirstOrDefault();
        }

        public bool IsPhoneUser(string mobile)
        {
            // Any positive count means the mobile is linked to a user; 0 gives false.
            return this._personalInfoRepository.IsPhoneUser(mobile) > 0;
        }

        public int PhoneUserRelate(string mobile, string userName)
        {
            return this._personalInfoRepository.PhoneUserRelate(mobile, userName);
        }

        public int PhoneUserUnBind(string userName)
        {
            return this._personalInfoRepository.PhoneUserUnBind(userName);
        }

        /// <summary>
        /// The email relate and unbind methods turn the repository's count into a bool (positive is
        /// true), while the phone versions above return the raw int.
        /// </summary>
        public bool EmailUserRelate(string email, string userName)
        {
            return this._personalInfoRepository.EmailUserRelate(email, userName) > 0;
        }

        public bool EmailUserUnBind(string userName)
        {
            return this._personalInfoRepository.EmailUserUnBind(userName) > 0;
        }

        public int EditPersonalEmail(string newEmail, string userName)
        {
            return this._personalInfoRepository.EditPersonalEmail(newEmail, userName);
        }

        private static ValidateCodeUser ToValidateCode(DataTable dt)
        {
            // Only the first row is mapped, and an empty table gives null. A DBNull in id,
            // inputTime or type throws in its conversion.
            return dt.Rows.Cast<DataRow>().Select(row => new ValidateCodeUser
            {
                id = Convert.ToInt64(row["id"]),
                code = row["code"].ToString(),
                inputTime = Convert.ToDateTime(row["inputTime"]),
                type = Convert.ToInt32(row["type"])
            }).FirstOrDefault();
        }
    }
}
