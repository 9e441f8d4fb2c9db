/*
 * Declares the supplier lookups that SupplierModelRepository implements: price-row URLs, regional
 * counts, paged supplier lists, supplier details and typed content entries.
 */
using System.Data;

namespace Com.ZenmeTro.EnterPrise.BasicInformation
{
    public interface ISupplierModelRepository
    {
        string GetSupplierUrlForPriceReagent(string id);
        DataTable GetDistributionAreaForSupplier(string cbnumber, string scope, bool chinese);
        DataSet GetSuppliers(string cbnumber, string scope, int proviceId, int skip, int take, bool chinese);
        DataTable GetSupplier(int id);
        DataTable GetSupplierCms(int supplierId, string type);
        DataTable GetSupplierCmsById(int id, string type);
        System.Data.DataTable GetSuppliersOfProduct(string cbnumber, int proviceId);
    }
}
