namespace Com.ZenmeTro.Transaction.Sales
{
    public interface ISaleOrderRepository
    {
    }
}
