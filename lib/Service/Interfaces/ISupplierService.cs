namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ISupplierService
    {
        string GetSupplierUrlForPriceReagent(string id);
    }
}
