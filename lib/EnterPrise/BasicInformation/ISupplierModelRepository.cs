using System.Data;

namespace Com.ZenmeTro.EnterPrise.BasicInformation
{
    public interface ISupplierModelRepository
    {
        DataTable GetDistributionAreaForSupplier(string cbnumber, string scope, bool chinese);
        DataSet GetSuppliers(string cbnumber, string scope, int proviceId, int skip, int take, bool chinese);
        DataTable GetSupplier(int id);
        DataTable GetSupplierCms(int supplierId, string type);
        DataTable GetSupplierCmsById(int id, string type);
    }
}
