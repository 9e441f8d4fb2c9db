namespace Com.ZenmeTro.Member.Member
{
    public interface IInvoiceRepository
    {
    }
}
