using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalSupplyRepository
    {
        DataTable GetSupplierProducts(string cbNumber, int supplierId);
        DataTable GetCatalogSupplierProducts(int catalogId);
    }
}
