using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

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
    
        public DataTable GetTotalTaskFromPurchaseUser(string userName) { throw new NotImplementedException(); }
        public DataTable GetTotalTaskFromSupplierUser(string userName) { throw new NotImplementedException(); }
        public DataSet GetQuoteByMark(string userName) { throw new NotImplementedException(); }
        public DataSet GetInquiryByMark(string userName) { throw new NotImplementedException(); }
        public DataSet GetBusinessModel() { throw new NotImplementedException(); }
        public DataSet GetCompanytype() { throw new NotImplementedException(); }
        public DataSet GetAllNationality() { throw new NotImplementedException(); }
        public DataSet GetAreaOfInterest() { throw new NotImplementedException(); }
        public PersonalInfoModel GetPersonalInfo(string userName) { throw new NotImplementedException(); }
        public string detectionPasswordMsg(string pwd, string pwdpolicy) { throw new NotImplementedException(); }
        public int CheckUserPasswordOriginal(string md5Password, string userName) { throw new NotImplementedException(); }
        public int SavePassWord(string password, string md5Password, string userName) { throw new NotImplementedException(); }
        public DataTable GetProvInfo(int countryId) { throw new NotImplementedException(); }
        public DataTable GetAllCity(int provinceId) { throw new NotImplementedException(); }
        public int SavePersonalInfo(PersonalInfoModel info, string userName) { throw new NotImplementedException(); }

        /// <summary>
        /// 新建询价单，返回所选供应商（带询价单号）；没有选择供应商时为空
        /// </summary>
        public IList<InquiryEnterViewModel> GetInquiryEnterPrises(InquiryEnterRequestToService request, string language)
        {
            if (request.CBSID == null || request.CBSID.Length == 0)
            {
                return new List<InquiryEnterViewModel>();
            }
            string wueqid = Convert.ToString(this._inquiryRepository.AddWebUserEnquiry(request.UserName, request.ChemId));
            return this._inquiryRepository.GetSuppliers(request.CBSID).Rows.Cast<DataRow>().Select(r => new InquiryEnterViewModel
            {
                CBSID = r["CBSID"].ToString(),
                WUEQID = wueqid,
                CompanyName = r["CompanyName"].ToString(),
                Email = r["Email"].ToString()
            }).ToList();
        }

        /// <summary>
        /// 保存发给各供应商的询价内容，返回邮件内容（每个产品一条）
        /// </summary>
        public IEnumerable<InquiryContentViewModel> GetInquiryContent(IList<InquiryContentRequestToService> requests, string language)
        {
            foreach (var r in requests)
            {
                this._inquiryRepository.AddWebUserEnquiryContent(int.Parse(r.WUEQID), int.Parse(r.CBSID), r.ChemId, r.UserName, r.CompanyName, r.ContactName, r.Tel, r.Fax, r.Email, r.EQNote);
            }
            var contents = new List<InquiryContentViewModel>();
            foreach (var r in requests.GroupBy(q => q.ChemId).Select(g => g.First()))
            {
                DataTable dt = this._inquiryRepository.GetChemical(r.ChemId);
                contents.Add(new InquiryContentViewModel
                {
                    EmailTitleEN = dt.Rows.Count == 0 ? r.ChemId : dt.Rows[0]["ProdEName"].ToString(),
                    CAS = dt.Rows.Count == 0 ? "" : dt.Rows[0]["CAS"].ToString(),
                    EQNote = r.EQNote,
                    CompanyName = r.CompanyName,
                    ContactName = r.ContactName,
                    Tel = r.Tel,
                    Fax = r.Fax,
                    Email = r.Email
                });
            }
            return contents;
        }
    }
}
