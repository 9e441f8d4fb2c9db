/*
 * Declares chemical news reads in two styles. Typed members take a request object and a language
 * string and return ChemicalNewsViewModel items. Untyped members are keyed by plain strings or
 * ints and return a DataTable or DataSet whose columns callers read by name.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalNewsService
    {
        /// <summary>
        /// GetChemicalNews has three overloads chosen by request type: chemical id and catalog id
        /// requests return lists, while a news id request returns one item.
        /// </summary>
        IList<ChemicalNewsViewModel> GetChemicalNews(ChemicalIdRequestToService request, string language);
        ChemicalNewsViewModel GetChemicalNews(ChemicalNewsIdRequestToService request, string language);
        DataTable GetNews_EN(string indexValue, int page);
        DataTable GetImageUrl(string mainTxt);
        DataTable NewsCategory();
        DataTable GetNews_PageCount(string indexValue);
        DataTable GetNewsInfo_EN(string indexValue);
        DataTable GetNewInfo(string title);
        DataTable GetProInfo(string cbnumber);
        DataTable GetProductNewsInfo(string categoryId, int id);
        DataTable GetPrevOrNext_News(int id);
        DataTable GetNewQusInfoEn(string cbnumber, int id);
        DataSet GetImageProduct(string cbnumber);
        DataSet GetProductNameAndStructureByCBNumber(string cbnumber);
        DataSet ProductIsMainProduct(string cbnumber);
        DataSet GetTelvaLioProductCASDetail(string cbnumber, string type);
        IList<ChemicalNewsViewModel> GetChemicalNews(ChemicalCatalogIdRequestToService request, string language);
        DataTable InitNewAContent(string cbnumber);
        string GetXBCPID(string newId);
    }
}
