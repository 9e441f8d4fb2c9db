/*
 * Lists every inquiry invoice type, without paging, as view models built from the repository's
 * DataTable, one per row, in the order the table returns them.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class InvoiceTypeOfInquiryService : IInvoiceTypeOfInquiryService
    {
        private readonly IInvoiceTypeOfInquiryRepository _invoiceTypeOfInquiryRepository;

        public InvoiceTypeOfInquiryService(IInvoiceTypeOfInquiryRepository invoiceTypeOfInquiryRepository)
        {
            this._invoiceTypeOfInquiryRepository = invoiceTypeOfInquiryRepository;
        }

        /// <summary>
        /// 全部发票类型（不分页）
        /// </summary>
        public IList<InvoiceTypeOfInquiryViewModel> GetInvoiceTypeOfInquiryNoP()
        {
            // Each row supplies InvoiceTypeOfInquiryID, Name and Sort. Row order is kept as it
            // comes, so Sort is carried along but not applied here.
            return this._invoiceTypeOfInquiryRepository.GetInvoiceTypeOfInquirys().Rows.Cast<DataRow>()
                .Select(o => new InvoiceTypeOfInquiryViewModel(Convert.ToInt32(o["InvoiceTypeOfInquiryID"]), o["Name"].ToString(), Convert.ToInt32(o["Sort"]))).ToList();
        }
    }
}
