using System;
using System.Data;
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
    }
}
