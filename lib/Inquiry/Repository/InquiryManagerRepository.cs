using Com.ZenmeTro.Inquiry.Inquiry;

namespace Com.ZenmeTro.Inquiry.Repository.Inquiry
{
    public class InquiryManagerRepository : IInquiryManagerRepository
    {
    }
}
