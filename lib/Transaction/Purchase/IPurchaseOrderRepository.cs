namespace Com.ZenmeTro.Transaction.Purchase
{
    public interface IPurchaseOrderRepository
    {
    }
}
