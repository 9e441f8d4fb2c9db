using System.Data;
using Com.ZenmeTro.Infrastructure.Repositories;
using Com.ZenmeTro.Inquiry.Inquiry;

namespace Com.ZenmeTro.Inquiry.Repository
{
    public class InvoiceTypeOfInquiryRepository : IInvoiceTypeOfInquiryRepository
    {
        public DataTable GetInvoiceTypeOfInquirys()
        {
            return SqlQuery.Table("SELECT InvoiceTypeOfInquiryID, Name, Sort FROM telvalio.dbo.InvoiceTypeOfInquiry ORDER BY Sort");
        }
    }
}
