namespace Com.ZenmeTro.Transaction
{
    public interface IDeliveryCompanyRepository
    {
    }
}
