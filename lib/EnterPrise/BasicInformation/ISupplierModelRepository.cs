using System.Data;

namespace Com.ZenmeTro.EnterPrise.BasicInformation
{
    public interface ISupplierModelRepository
    {
        string GetSupplierUrlForPriceReagent(string id);
        DataTable GetSuppliers(string cbNumber, int proviceId);
        DataTable GetSupplier(int supplierId);
    }
}
