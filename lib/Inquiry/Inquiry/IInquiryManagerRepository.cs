/*
 * Supplier-side inquiry operations: a paged listing by status, CAS and start date, cancellation by
 * inquiry or by share, a currency list, and quotation reads by supplier or by share.
 */
using System;
using System.Data;

namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface IInquiryManagerRepository
    {
        DataSet GetInquirysOfSupplier(string userName, int status, string cas, DateTime from, int skip, int take, bool totalrecord);
        void CancelInquiry(string inquiryNo, string reason, string note, string userName);
        void SupplierCancelQuote(string inquiryNo, string reason, string note, string ification);
        DataTable GetCurrency();
        DataSet GetQuotation_Global(long inquiryListId, string userName);
        DataSet GetQuotationSupplierInfo(long inquiryListId, string ification);
    }
}
