/*
 * Declares supplier reads: supplier lists and details, distribution areas, and supplier news and
 * activity entries as SupplierCmsViewModel. Most members take a request object and a language
 * string. Single news and activity entries are read by int id.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ISupplierService
    {
        string GetSupplierUrlForPriceReagent(string id);
        IList<SupplierViewModel> GetSuppliers(ChemicalIdAndProviceIdRequestToService request, string language);
        SupplierViewModel GetSupplier(SupplierIdRequestToService request, string language);
        IList<DistributionAreaForSupplierViewModel> GetDistributionAreaForSupplier(ChemicalIdRequestToService request, BusinessRangeByCountryViewModel range, string language);
        /// <summary>
        /// This GetSuppliers overload adds a BusinessRangeByCountryViewModel and a PagerSetting to
        /// the request, making it the paged variant.
        /// </summary>
        IList<SupplierViewModel> GetSuppliers(ChemicalIdAndProviceIdRequestToService request, BusinessRangeByCountryViewModel range, PagerSetting pagerSetting, string language);
        IList<SupplierCmsViewModel> GetNewsFromSupplier(SupplierIdRequestToService request, string language);
        SupplierCmsViewModel GetNewFromSupplier(int id, string language);
        IList<SupplierCmsViewModel> GetRelatedNewsFromSupplier(SupplierIdRequestToService request, string language);
        IList<SupplierCmsViewModel> GetActivitiesForSuppliers(SupplierIdRequestToService request, string language);
        SupplierCmsViewModel GetActivitiesForSupplier(int id, string language);
        /// <summary>
        /// GetSuppliersFrom has the same signature as the first GetSuppliers overload.
        /// </summary>
        IList<SupplierViewModel> GetSuppliersFrom(ChemicalIdAndProviceIdRequestToService request, string language);
    }
}
