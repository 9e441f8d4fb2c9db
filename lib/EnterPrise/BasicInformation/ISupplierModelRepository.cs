using System.Data;

namespace Com.ZenmeTro.EnterPrise.BasicInformation
{
    public interface ISupplierModelRepository
    {
        DataTable GetSuppliers(string cbNumber, int proviceId);
        DataTable GetSupplier(int supplierId);
    }
}
