using Com.ZenmeTro.Transaction.FI;

namespace Com.ZenmeTro.Transaction.Repository
{
    public class PaymentInstructRepository : IPaymentInstructRepository
    {
    }
}
