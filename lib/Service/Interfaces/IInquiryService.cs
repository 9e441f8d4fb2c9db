/*
 * Declares inquiry operations for buyers and suppliers alongside user profile maintenance. These
 * include counts and lists keyed by user name, DataSet lookups for reference data and inquiry
 * creation returning AddInquiryResponse. Contract reads and supplier notification queries are also
 * declared here. Paged lists take a PagerSetting, and several list readers come as overload pairs
 * where the second adds a cas argument.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using System;
using Com.ZenmeTro.Infrastructure.Utility;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IInquiryService
    {
        int GetTotalTaskFromPurchaseUser(string userName);

        int GetTotalTaskFromSupplierUser(string userName);

        DataSet GetQuoteByMark(string userName);

        DataSet GetInquiryByMark(string userName);

        DataSet GetBusinessModel();

        DataSet GetCompanytype();

        DataSet GetAllNationality();

        DataSet GetAreaOfInterest();

        PersonalInfoModel GetPersonalInfo(string userName);

        /// <summary>
        /// Returns a string rather than a bool, so callers inspect the returned text.
        /// </summary>
        string detectionPasswordMsg(string pwd, string pwdpolicy);

        /// <summary>
        /// Takes an already hashed md5Password and returns an int code.
        /// </summary>
        int CheckUserPasswordOriginal(string md5Password, string userName);

        /// <summary>
        /// Takes both the plain password and its md5Password form, in the reverse order to Register
        /// in the account service.
        /// </summary>
        int SavePassWord(string password, string md5Password, string userName);

        DataTable GetProvInfo(int countryId);

        DataTable GetAllCity(int provinceId);

        int SavePersonalInfo(PersonalInfoModel info, string userName);

        IList<InquiryEnterViewModel> GetInquiryEnterPrises(InquiryEnterRequestToService request, string language);
        /// <summary>
        /// Takes a whole list of InquiryContentRequestToService and returns one sequence of content
        /// view models for it.
        /// </summary>
        IEnumerable<InquiryContentViewModel> GetInquiryContent(IList<InquiryContentRequestToService> requests, string language);
        IList<PackAgeUnitOfInquiryProductViewModel> GetPackAgeUnits();
        string GetProductNameFromCas(string cas);
        string GetProductENameByCAS(string cas);
        /// <summary>
        /// AddInquiry, AddInquiry_GCS and AddDirectOrderInquiry share one signature and return
        /// type, so callers choose between them by method name only.
        /// </summary>
        AddInquiryResponse AddInquiry(InquiryViewModel inquiry, string userName);
        AddInquiryResponse AddInquiry_GCS(InquiryViewModel inquiry, string userName);
        AddInquiryResponse AddDirectOrderInquiry(InquiryViewModel inquiry, string userName);
        void AddInquiryContractRemarks(InquiryContractRemarkViewModel remark);
        /// <summary>
        /// Overloaded on its arguments: inquiryId alone, or inquiryId with an added quotationId.
        /// </summary>
        InquiryContractViewModel GetInquiryContract(long inquiryId);
        InquiryContractViewModel GetInquiryContract(long inquiryId, long quotationId);
        IList<InquiryOfQuatationViewModel> GetInquiryOfQuatationInquiry48Hour(string userName, PagerSetting pager);
        IList<InquiryOfQuatationViewModel> GetInquiryOfQuatationInquiry48Hour(string userName, string cas, PagerSetting pager);
        IList<InquiryOfWaitQuationViewModel> GetInquiryOfWaitQuatation(string userName, PagerSetting pager);
        IList<InquiryOfWaitQuationViewModel> GetInquiryOfWaitQuatation(string userName, string cas, PagerSetting pager);
        void CancelInquiry(long inquiryId, string userName);
        long SaveInquiryToSupplier(GlobalDelegateInquiryInfo info, string userName);
        DataSet GetSupplierByCBSID(string cbsid, string cbnumber);
        DataSet GetIdentityByInquiryNo(string inquiryNo);
        object GetNationalityCE();
        object GetSNationalityNameCE(string userName);
        object GetSupplier(string merge, string cbNumber);
        /// <summary>
        /// Returns string and decimal pairs; quotationItemIds is a single string, not a collection.
        /// </summary>
        IEnumerable<Tuple<string, decimal>> GetSupplierFreight(string quotationItemIds, long addressId);
        void BuildSaleOrderByInquiryByWebSite(SaleOrderTemplateViewModel template, string userName);
        IList<WeiXinUserStoreViewModel> GetSendWechatPublicMessageSupplier(long inquiryId, string userName);
        /// <summary>
        /// The caller supplies all four int limits on every call, because the interface fixes no
        /// defaults for intervalDays, maximumDaily, resetDays or maximumNumber.
        /// </summary>
        IList<MatchResourceOfInquiryViewModel> GetSendEmailSupplier(long inquiryId, int intervalDays, int maximumDaily, int resetDays, int maximumNumber);
        void AddSupplierSendEmail(SupplierSendEmailViewModel email);
    }
}
