/*
 * Declares supplier task and quotation operations. Typed reads of waiting and quoted tasks take a
 * PagerSetting and, in one overload of each, a cas argument. DataSet queries take explicit page
 * and pageSize ints with status and dateScope strings. Cancellations and quotation contract saving
 * complete the set.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.ViewModels;
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ITaskOfInquiryService
    {
        /// <summary>
        /// Returns IEnumerable rather than IList, so callers get a sequence without Count or
        /// indexing.
        /// </summary>
        IEnumerable<TaskOfWaitQuatationViewModel> GetTaskOfWaitQuatation(string userName, PagerSetting pager);
        IEnumerable<TaskOfWaitQuatationViewModel> GetTaskOfWaitQuatation(string userName, string cas, PagerSetting pager);
        /// <summary>
        /// This overload reads one task by taskId and takes no userName.
        /// </summary>
        TaskOfWaitQuatationViewModel GetTaskOfWaitQuatation(long taskId);
        IEnumerable<TaskOfQuatationViewModel> GetTaskOfQuatation(string userName, PagerSetting pager);
        IEnumerable<TaskOfQuatationViewModel> GetTaskOfQuatation(string userName, string cas, PagerSetting pager);
        /// <summary>
        /// status and dateScope are strings; the ByCAS variants take the same arguments plus a cas
        /// string placed just before dateScope.
        /// </summary>
        DataSet GetSendInquirys(string userName, string status, int page, int pageSize, string dateScope);
        DataSet GetSendInquirysByCAS(string userName, string status, int page, int pageSize, string cas, string dateScope);
        DataSet GetQuotation(string userName, string status, int page, int pageSize, string dateScope);
        DataSet GetQuotationByCAS(string userName, string status, int page, int pageSize, string cas, string dateScope);
        void CancelTaskOfInquiry(long taskId, string userName);
        void CancelInquiry(string inquiryNo, string reason, string note, string userName);
        /// <summary>
        /// The last argument is named ification rather than userName; GetQuotationSupplierInfo uses
        /// the same name.
        /// </summary>
        void SupplierCancelQuote(string inquiryNo, string reason, string note, string ification);
        DataTable GetCurrency();
        DataSet GetQuotation_Global(long inquiryListId, string userName);
        DataSet GetQuotationSupplierInfo(long inquiryListId, string ification);
        void AddQuotationContract(QuotationContractOfInquiryTaskViewModel quotation, string userName);
    }
}
