using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class InquiryService : IInquiryService
    {
        private readonly IInquiryRepository _inquiryRepository;
        private readonly IPackAgeUnitOfInquiryProductRepository _packAgeUnitOfInquiryProductRepository;

        public InquiryService(IInquiryRepository inquiryRepository, IPackAgeUnitOfInquiryProductRepository packAgeUnitOfInquiryProductRepository)
        {
            this._inquiryRepository = inquiryRepository;
            this._packAgeUnitOfInquiryProductRepository = packAgeUnitOfInquiryProductRepository;
        }
    
        public int GetTotalTaskFromPurchaseUser(string userName)
        {
            return Convert.ToInt32(this._inquiryRepository.GetTotalTaskFromPurchaseUser(userName).Rows[0][0]);
        }

        public int GetTotalTaskFromSupplierUser(string userName)
        {
            return Convert.ToInt32(this._inquiryRepository.GetTotalTaskFromSupplierUser(userName).Rows[0][0]);
        }

        public DataSet GetQuoteByMark(string userName)
        {
            return this._inquiryRepository.GetQuoteByMark(userName);
        }

        public DataSet GetInquiryByMark(string userName)
        {
            return this._inquiryRepository.GetInquiryByMark(userName);
        }

        public DataSet GetBusinessModel()
        {
            return this._inquiryRepository.GetBusinessModel();
        }

        public DataSet GetCompanytype()
        {
            return this._inquiryRepository.GetCompanytype();
        }

        public DataSet GetAllNationality()
        {
            return this._inquiryRepository.GetAllNationality();
        }

        public DataSet GetAreaOfInterest()
        {
            return this._inquiryRepository.GetAreaOfInterest();
        }

        public PersonalInfoModel GetPersonalInfo(string userName)
        {
            var dt = this._inquiryRepository.GetPersonalInfo(userName);
            if (dt.Rows.Count == 0)
                return null;
            var dr = dt.Rows[0];
            return new PersonalInfoModel
            {
                UserName = dr["user_name"].ToString(),
                RealName = dr["RealName"].ToString(),
                CompanyName_CN = dr["CompanyName_CN"].ToString(),
                CompanyName_EN = dr["CompanyName_EN"].ToString(),
                Email = dr["Email"].ToString(),
                Mobile = dr["Mobile"].ToString(),
                Tel = dr["Tel"].ToString(),
                Address = dr["Address"].ToString(),
                NationalityID = Convert.ToInt32(dr["NationalityID"]),
                ProvinceID = Convert.ToInt32(dr["ProvinceID"]),
                CityID = Convert.ToInt32(dr["CityID"]),
                BusinessModelID = Convert.ToInt32(dr["BusinessModelID"]),
                CompanyTypeID = Convert.ToInt32(dr["CompanyTypeID"]),
                AreaOfInterestID = Convert.ToInt32(dr["AreaOfInterestID"])
            };
        }

        /// <summary>
        /// 密码强度检查: 8~20位, 无空格/中文, 大小写字母数字标点至少 pwdpolicy (3, 否则2) 种; 合格返回空串
        /// </summary>
        public string detectionPasswordMsg(string pwd, string pwdpolicy)
        {
            int check_count = pwdpolicy == "3" ? 3 : 2;
            if (string.IsNullOrEmpty(pwd))
                return "密码不能为空";
            var errors = new List<string>();
            if (!Regex.IsMatch(pwd, "^.{8,20}$"))
                errors.Add("密码长度为8~20个字符");
            int check = 0;
            foreach (var pattern in new[] { "[a-z]", "[A-Z]", "[0-9]", "\\W" })
            {
                if (Regex.IsMatch(pwd, pattern))
                    check++;
            }
            if (check < check_count)
                errors.Add("密码由大小写字母数字以及标点符号至少包含" + check_count + "种组成");
            if (Regex.IsMatch(pwd, "[\\s]"))
                errors.Add("密码不允许有空格");
            if (Regex.IsMatch(pwd, "[\u4e00-\u9fa5]"))
                errors.Add("密码不允许有中文");
            return string.Join(",", errors);
        }

        public int CheckUserPasswordOriginal(string md5Password, string userName)
        {
            return this._inquiryRepository.CheckUserPasswordOriginal(md5Password, userName);
        }

        public int SavePassWord(string password, string md5Password, string userName)
        {
            return this._inquiryRepository.SavePassWord(md5Password, userName);
        }

        public DataTable GetProvInfo(int countryId)
        {
            return this._inquiryRepository.GetProvInfo(countryId);
        }

        public DataTable GetAllCity(int provinceId)
        {
            return this._inquiryRepository.GetAllCity(provinceId);
        }

        /// <summary>
        /// 保存个人资料: 100 成功, 10 未保存
        /// </summary>
        public int SavePersonalInfo(PersonalInfoModel info, string userName)
        {
            var i = this._inquiryRepository.SavePersonalInfo(userName, info.RealName, info.CompanyName_CN, info.CompanyName_EN, info.Email, info.Mobile, info.Tel, info.Address,
                info.NationalityID, info.ProvinceID, info.CityID, info.BusinessModelID, info.CompanyTypeID, info.AreaOfInterestID);
            return i > 0 ? 100 : 10;
        }

        public InquiryService(IInquiryRepository inquiryRepository, IInquiryManagerRepository inquiryManagerRepository, IPackAgeUnitOfInquiryProductRepository packAgeUnitOfInquiryProductRepository)
            : this(inquiryRepository, packAgeUnitOfInquiryProductRepository)
        {
        }

        public InquiryContractViewModel GetInquiryContract(long inquiryId) { throw new NotImplementedException(); }
    }
}
