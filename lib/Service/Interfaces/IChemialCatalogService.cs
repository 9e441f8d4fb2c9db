/*
 * Declares chemical catalog reads that return ChemialCatalogViewModel nodes, lists of them, or
 * ChemicalViewModel lists. Most members come in EN and JP pairs with identical signatures, so the
 * caller picks the language by method name. A few take a language string instead.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemialCatalogService
    {
        IList<ChemialCatalogViewModel> GetChemicalCatalogRootEN();
        /// <summary>
        /// GetChemicalCatalog is overloaded on request type: a catalog id request yields one node,
        /// while a chemical id request yields a list.
        /// </summary>
        ChemialCatalogViewModel GetChemicalCatalog(ChemicalCatalogIdRequestToService request, string language);
        IList<ChemialCatalogViewModel> GetChemicalCatalog(ChemicalIdRequestToService request, string language);
        IList<ChemialCatalogViewModel> GetChemicalCatalogRootAndChildEN();
        IList<ChemialCatalogViewModel> GetChemicalCatalogRootJP();
        IList<ChemialCatalogViewModel> GetChemicalCatalogRootAndChildJP();
        ChemialCatalogViewModel GetChemicalCatalogNodeEN(int id);
        ChemialCatalogViewModel GetChemicalCatalogNodeJP(int id);
        IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromENCatalog(int id);
        IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromJPCatalog(int id);
        /// <summary>
        /// Both chemical-list readers take a PagerSetting; the node and path readers take no paging
        /// argument.
        /// </summary>
        IList<ChemicalViewModel> GetChemicalsFromENCatalog(int id, PagerSetting pager);
        IList<ChemicalViewModel> GetChemicalsFromJPCatalog(int id, PagerSetting pager);
        IList<ChemialCatalogViewModel> GetChemicalCatalogCN(ChemicalIdRequestToService request, string language);
        IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromENProduct(string cbnumber);
        IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromJPProduct(string cbnumber);
    }
}
