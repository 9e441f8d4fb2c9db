/*
 * Reads the product catalog tree: child and single nodes, chemicals under a node a page at a time,
 * and the nodes that contain a product.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemialCatalogRepository
    {
        DataTable GetChildren(int parentId, string type);
        DataTable GetNode(int id);
        DataSet GetChemicals(int parentId, string language, int skip, int take);
        DataTable GetChemicalCatalogCN(string cbnumber);
        DataTable GetChemicalCatalogNode(int id);
        DataTable GetChemicalCatalogsOfProduct(string cbnumber, string type);
    }
}
