namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface IInquiryManagerRepository
    {
    }
}
