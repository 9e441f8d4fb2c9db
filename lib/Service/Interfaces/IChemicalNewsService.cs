using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Collections.Generic;
using System.Data;
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalNewsService
    {
    

        DataTable InitNewAContent(string cbnumber);
        string GetXBCPID(string newId);
        IList<ChemicalNewsViewModel> GetChemicalNews(ChemicalIdRequestToService request, string language);
        DataSet ProductIsMainProduct(string cbnumber);
}
}
