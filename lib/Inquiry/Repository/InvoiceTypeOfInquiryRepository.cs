using Com.ZenmeTro.Inquiry.Inquiry;

namespace Com.ZenmeTro.Inquiry.Repository
{
    public class InvoiceTypeOfInquiryRepository : IInvoiceTypeOfInquiryRepository
    {
    }
}
