/*
 * Reads the invoice type lookup table.
 */
using System.Data;

namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface IInvoiceTypeOfInquiryRepository
    {
        DataTable GetInvoiceTypeOfInquirys();
    }
}
