using System;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Member;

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

        private static ValidateCodeUser ToValidateCode(DataTable dt)
        {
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
