/*
 * Reads chemical supply listings: a supply with its related chemicals, supplies per supplier or
 * catalog, and a paged list. GetChemicalsForSupply is overloaded: the paged form returns a DataSet
 * and the cbnumber form a DataTable.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalSupplyRepository
    {
        DataTable GetChemicalSupply(int id);
        DataTable GetRelatedChemicalsForSupply(int id);
        DataTable GetChemicalsSupplysForSupplier(int supplierId);
        DataTable GetSupplierProducts(string cbNumber, int supplierId);
        DataTable GetCatalogSupplierProducts(int catalogId);
        DataSet GetChemicalsForSupply(string language, int skip, int take);
        DataTable GetChemicalsForSupply(string cbnumber, string language);
    }
}
