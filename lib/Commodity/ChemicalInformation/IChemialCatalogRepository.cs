using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemialCatalogRepository
    {
        DataTable GetChemicalCatalogByCBNumber(string cbnumber, string type);
    }
}
