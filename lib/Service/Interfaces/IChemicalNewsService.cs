using System.Collections.Generic;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalNewsService
    {
        IList<ChemicalNewsViewModel> GetChemicalNews(ChemicalCatalogIdRequestToService request, string language);
    }
}
