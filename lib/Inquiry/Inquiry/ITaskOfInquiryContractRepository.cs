namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface ITaskOfInquiryContractRepository
    {
    }
}
