/*
 * Declares online payment and statement operations. Validation and order building report extra
 * results through out parameters. It also covers payment order read and update, and paged DataSet
 * or view-model queries keyed by user name.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IPaymentInstructService
    {
        /// <summary>
        /// Returns a string and sets payAmount and companyName as out parameters, which every
        /// implementation must assign before returning normally.
        /// </summary>
        string ExecOnlinePayValidate(long id, int idType, decimal amount, out decimal payAmount, out string companyName);
        /// <summary>
        /// payOrderId is an out parameter, assigned on normal return alongside the string result.
        /// </summary>
        string BuildPayOrder(long id, int idType, decimal payAmount, out string payOrderId);
        OnlinePaymentOrderViewModel GetOnlinePayOrder(string onlinePaymentOrderId);
        void UpdateOnlinePaymentOrder(OnlinePaymentOrderViewModel paymentOrder);
        /// <summary>
        /// All filters, including the date and money bounds, arrive as strings, so any parsing
        /// happens in the implementation.
        /// </summary>
        DataSet GetBankStatement(string userName, int searchType, string dateBegin, string dateEnd, string moneyBegin, string moneyEnd, string towhere, PagerSetting pager);
        DataSet GetSubstitutePayment(string userName, PagerSetting pager);
        DataSet GetShareUserInfo(string userName);
        IList<ExceptionInvoiceViewModel> GetExceptionInvoiceByUserName(string userName, string dateBegin, string dateEnd, PagerSetting pager);
    }
}
