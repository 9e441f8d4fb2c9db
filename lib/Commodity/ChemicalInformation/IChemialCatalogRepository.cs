using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemialCatalogRepository
    {
        DataTable GetChemicalCatalogByCBNumber(string cbnumber, string type);
        DataTable GetChildren(int parentId, string type);
        DataTable GetNode(int id);
        DataSet GetChemicals(int parentId, string language, int skip, int take);
        DataTable GetChemicalCatalogCN(string cbnumber);
    }
}
