using Com.ZenmeTro.Transaction;

namespace Com.ZenmeTro.Transaction.Repository
{
    public class DeliveryCompanyRepository : IDeliveryCompanyRepository
    {
    }
}
