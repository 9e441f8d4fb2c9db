using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemicalNewsRepository
    {
        DataTable GetCatalogNews(int catalogId);
    }
}
