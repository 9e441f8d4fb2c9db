using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Collections.Generic;
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IMsdsService
    {
    

        IList<MsdsTitleViewModel> GetMsdsTitles(ChemicalIdRequestToService request, string language);
        IList<GHSViewModel> GetGHS(ChemicalIdRequestToService request, string language, string ip);
        IList<GHSPHCodeViewModel> GetGHSPHCode(ChemicalIdRequestToService request, string language, string ip, string codeType);
        IList<MsdsTitleViewModel> GetMsdsTitlesUS(ChemicalIdRequestToService request, string language);
}
}
