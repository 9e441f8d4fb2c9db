using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemialCatalogRepository
    {
        DataTable GetChemicalCatalogCN(string cbnumber);
    }
}
