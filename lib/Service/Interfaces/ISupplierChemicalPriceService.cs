/*
 * Declares supplier price and product detail reads. GetSupplierChemicalPrices and
 * GetSupplierChemicalPriceProperty take a CasRequestToService with a language string. Most of the
 * other members take a cbnumber string and return a DataTable or a list of price view models.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ISupplierChemicalPriceService
    {
        IList<SupplierChemicalPriceViewModel> GetSupplierChemicalPrices(CasRequestToService request, string language);
        string REWriteUrl(string keyWords);
        DataTable GetSupplierChemicalPriceProperty(CasRequestToService request, string language);
        string GetProductCBNumberByName(string name);
        IList<SupplierChemicalPriceViewModel> GetFreeProductPrice(string cbnumber);
        /// <summary>
        /// Paging uses explicit page and pageSize ints.
        /// </summary>
        IList<SupplierChemicalPriceViewModel> GetProductReagentPrice(string cbnumber, int page, int pageSize);
        DataTable GetProductProperty(string cbnumber, string type);
        DataTable GetRelatedProduct(string cbnumber);
        /// <summary>
        /// Takes an ip string next to cbnumber, as GetProductDescriptionInfo does.
        /// </summary>
        DataTable GetProductSuppliersByCBNumberNoTelFax(string cbnumber, string ip);
        DataTable GetProductRelatedProduct(string cbnumber);
        string GetProductDescriptionInfo(string cbnumber, string language, string ip);
        DataTable GetStandSymbolProduct(string cbnumber, string type);
    }
}
