/*
 * Covers purchasing: task totals and marked quotes and inquiries for a user, profile lookups and
 * edits, password check and change, and enquiries to suppliers. It also covers inquiries and
 * global inquiries, quotations, supplier freight and sale orders, and supplier notification by
 * message or email. Members return raw DataTable or DataSet rows, scalars or new ids.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalPrice
{
    public interface IInquiryRepository
    {
        DataTable GetTotalTaskFromPurchaseUser(string userName);

        DataTable GetTotalTaskFromSupplierUser(string userName);

        DataSet GetQuoteByMark(string userName);

        DataSet GetInquiryByMark(string userName);

        DataSet GetBusinessModel();

        DataSet GetCompanytype();

        DataSet GetAllNationality();

        DataSet GetAreaOfInterest();

        DataTable GetPersonalInfo(string userName);

        /// <summary>
        /// Both password members take md5Password rather than a plain password.
        /// </summary>
        int CheckUserPasswordOriginal(string md5Password, string userName);

        int SavePassWord(string md5Password, string userName);

        DataTable GetProvInfo(int nationalityId);

        DataTable GetAllCity(int provinceId);

        /// <summary>
        /// nationalityId, provinceId and cityId are ints here, matching GetProvInfo and GetAllCity,
        /// while AddInquiry takes nationalityId as a string.
        /// </summary>
        int SavePersonalInfo(string userName, string realName, string companyNameCN, string companyNameEN, string email, string mobile, string tel, string address,
            int nationalityId, int provinceId, int cityId, int businessModelId, int companyTypeId, int areaOfInterestId);
        object AddWebUserEnquiry(string userName, string cbnumber);
        DataTable GetSuppliers(string[] cbsids);
        /// <summary>
        /// cbsid is an int here, while GetSupplier, GetSupplierOfProduct and the global inquiry
        /// members take it as a string.
        /// </summary>
        void AddWebUserEnquiryContent(int wueqid, int cbsid, string cbnumber, string userName, string companyName, string contactName, string tel, string fax, string email, string eqNote);
        DataTable GetChemical(string cbnumber);
        DataTable GetProductByCas(string cas);
        /// <summary>
        /// Takes the same owner, cas and productName that AddInquiry receives, and returns only a
        /// yes or no.
        /// </summary>
        bool ExistsWaitInquiry(string owner, string cas, string productName);
        /// <summary>
        /// Returns a long id, the type that AddRequired, AddTrack, GetInquiry, CancelInquiry,
        /// AddQuotation and GetSendEmailSupplier take as inquiryId.
        /// </summary>
        long AddInquiry(string owner, string productName, string cas, string cbNumber, string purity, int purityId, string remark, int cityId, int invoiceTypeId, bool publishContact, string nationalityId, string uiSource, string userCode, int qty, string price, int sourceType, float deposit, string originalId, string brandId, string brandProductPackAgeId, int inquiryType);
        void AddRequired(long inquiryId, float number, long unitId);
        void AddTrack(long inquiryId, string createDate, string operater, string remark, int dictId);
        DataSet GetInquiry(long inquiryId);
        /// <summary>
        /// Paged by skip and take, returning a DataSet as the other paged members do.
        /// </summary>
        DataSet GetQuotedInquirys(string owner, string cas, int skip, int take);
        DataSet GetWaitInquirys(string owner, string cas, int skip, int take);
        int CancelInquiry(long inquiryId, string owner);
        bool ExistsGlobalInquiry(string userName, string cas, string productName, string cbsid);
        long AddGlobalInquiry(string userName, string email, string name, string cas, string productName, string cbNumber, string cbsid, string number, int unit, string portDescribe, string remark, string inquirySource);
        DataTable GetGlobalInquiry(long inquiryListId);
        DataTable GetSupplier(string cbsid);
        DataTable GetDirectSalesProduct(string cbNumber, string userCode);
        /// <summary>
        /// Returns a long id, the type that AddQuotationItem takes as quotationId.
        /// </summary>
        long AddQuotation(long inquiryId, string owner, string supplierName, string directSupplierName);
        void AddQuotationItem(long quotationId, decimal price, float number, int unitId, bool isTax, string purity);
        DataTable GetNationality();
        DataTable GetUserNationality(string userName);
        DataTable GetSupplierOfProduct(string cbsid, string cbNumber);
    
        /// <summary>
        /// ids is a single string rather than an array, unlike GetSuppliers.
        /// </summary>
        DataTable GetSupplierFreight(string ids, long addressId);
        /// <summary>
        /// Returns a long id, the type that AddSaleOrder takes as parentSaleOrderId. AddSaleOrder
        /// in turn returns the long that AddSaleOrderItem takes as saleOrderId.
        /// </summary>
        long AddSaleOrderTotal(string userName);
        long AddSaleOrder(long parentSaleOrderId, string saleCompanyId, int invoiceType, string userName, long addressId, long billingInfoId, decimal receivPrice);
        void AddSaleOrderItem(long saleOrderId, string owner, string customer, string productName, string cas, float number, long unitId, int qty, decimal price, decimal payPrice, long quotationItemId);
        DataTable GetSendWechatPublicMessageSupplier(long inquiryId, string userName);
        DataTable GetSendEmailSupplier(long inquiryId, int intervalDays, int maximumDaily, int resetDays, int maximumNumber);
        void AddSupplierSendEmail(string fromUserName, string toUserName, string mailTo, string mailSubject, string mailBody, string strFileName, bool isSend, string errorMessage);
    }
}
