/*
 * Contract for payment data: sale orders awaiting payment, recording and updating online payment
 * orders, marking sale orders paid, and paged reads of bank statements, substitute payments,
 * shared users and exception invoices. Paged methods either take skip and take and return a
 * DataSet that includes a count table, or take a PagerSetting that the implementation fills with
 * the total.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Utility;

namespace Com.ZenmeTro.Transaction.FI
{
    public interface IPaymentInstructRepository
    {
        DataTable GetSaleOrdersToPay(long id, int idType);
        DataTable GetOnlinePaymentOrder(string onlinePaymentOrderId);
        DataTable GetWaitPayOnlinePaymentOrder(string orderNumber, decimal totalAmount);
        void AddOnlinePaymentOrder(string onlinePaymentOrderId, string orderNumber, int idType, decimal totalAmount, decimal payAmount, int channel, string description);
        void UpdateOnlinePaymentOrder(string onlinePaymentOrderId, int status, int channel, string tradeNo, string sellerId, decimal receiptAmount);
        void SetSaleOrdersPaid(string orderNumber);
        DataSet GetBankStatement(string userName, int searchType, string dateBegin, string dateEnd, decimal moneyBegin, decimal moneyEnd, int towhere, int skip, int take);
        DataSet GetSubstitutePayment(string userName, int skip, int take);
        DataSet GetShareUserInfo(string userName);
        IList<ExceptionInvoice> GetExceptionInvoices(string userName, string dateBegin, string dateEnd, PagerSetting pager);
    }
}
