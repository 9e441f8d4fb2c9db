/*
 * Reads chemical news: news per product, English articles by category a page at a time with a page
 * count, lookup by URL or title, and related and adjacent articles. It also reads product name,
 * structure, CAS and supplier details. ChemicalNewsRepository implements it and returns raw
 * DataTable or DataSet results.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemicalNewsRepository
    {
        DataTable GetChemicalNews(string cbnumber);
        DataTable GetChemicalNewsById(int id);
        DataTable GetNews_EN(string indexValue, string all, int start, int pageSize);
        DataTable NewsCategory();
        DataTable GetNews_PageCount(string indexValue, string all, int pageSize);
        DataTable GetNewsInfo_EN(string webUrl);
        DataTable GetNewInfo(string title);
        DataTable GetProInfo(string cbnumber);
        DataTable GetProductNewsInfo(string categoryId, int id);
        DataTable GetPrevOrNext_News(int id);
        DataTable GetNewQusInfoEn(string cbnumber, int id);
        DataSet GetImageProduct(string cbnumber);
        DataSet GetProductNameAndStructureByCBNumber(string cbnumber);
        DataSet ProductIsMainProduct(string cbnumber);
        DataSet GetTelvaLioProductCASDetail(string cbnumber);
        DataTable GetCatalogNews(int catalogId);
        DataTable GetXBCPID(string newId);
    }
}
