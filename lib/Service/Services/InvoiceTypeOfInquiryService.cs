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
    }
}
