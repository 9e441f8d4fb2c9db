using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemialCatalogRepository
    {
        DataTable GetChemicalCatalogs(int parentId, string type);
    }
}
