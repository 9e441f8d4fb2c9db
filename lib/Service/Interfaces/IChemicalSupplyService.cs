/*
 * Declares supply listing reads, mostly GetChemicalsForSupply overloads told apart by argument
 * types; each takes a language string, placed first or last depending on the overload.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalSupplyService
    {
        /// <summary>
        /// Only this overload is paged. Language comes first here and in the
        /// ChemicalSupplyIdRequestService overload, which returns one item, but last in the list
        /// overloads taking other request types.
        /// </summary>
        IList<ChemicalSupplyViewModel> GetChemicalsForSupply(string language, PagerSetting pager);
        ChemicalSupplyViewModel GetChemicalsForSupply(string language, ChemicalSupplyIdRequestService request);
        IList<ChemicalSupplyViewModel> GetRelatedChemicalsForSupply(string language, ChemicalSupplyIdRequestService request);
        IList<ChemicalSupplyViewModel> GetChemicalsSupplysForSupplier(ChemicalSupplierRequestToService request, string language);
        IList<ChemicalSupplyViewModel> GetChemicalsForSupply(ChemicalSupplierRequestToService request, string language);
        IList<ChemicalSupplyViewModel> GetChemicalsForSupply(ChemicalCatalogIdRequestToService request, string language);
        IList<ChemicalSupplyViewModel> GetChemicalsForSupply(ChemicalIdRequestToService request, string language);
    }
}
