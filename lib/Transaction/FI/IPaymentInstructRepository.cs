namespace Com.ZenmeTro.Transaction.FI
{
    public interface IPaymentInstructRepository
    {
    }
}
