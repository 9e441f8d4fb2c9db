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
        ChemialCatalogViewModel GetChemicalCatalog(ChemicalCatalogIdRequestToService request, string language);
        DataTable GetChemicalCatalog(ChemicalIdRequestToService request, string language);
    }
}
