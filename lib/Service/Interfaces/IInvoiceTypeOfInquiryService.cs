/*
 * Declares one parameterless reader that returns a list of InvoiceTypeOfInquiryViewModel.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IInvoiceTypeOfInquiryService
    {
        IList<InvoiceTypeOfInquiryViewModel> GetInvoiceTypeOfInquiryNoP();
    }
}
