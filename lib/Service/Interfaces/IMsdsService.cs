/*
 * Declares MSDS and GHS reads keyed by a ChemicalIdRequestToService and a language string. The GHS
 * readers also take an ip string, and GetGHSPHCode adds a type string. GetChemicalsForMsds is the
 * only paged member and uses a PagerSetting.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IMsdsService
    {
        IList<GHSViewModel> GetGHS(ChemicalIdRequestToService request, string language, string ip);
        IList<GHSPHCodeViewModel> GetGHSPHCode(ChemicalIdRequestToService request, string language, string ip, string type);
        IList<ChemicalForMsdsViewModel> GetChemicalsForMsds(string language, PagerSetting pager);
        MsdsViewModel GetMsds(ChemicalIdRequestToService request, string language);
        IList<MsdsTitleViewModel> GetMsdsTitles(ChemicalIdRequestToService request, string language);
        IList<MsdsTitleViewModel> GetMsdsTitlesUS(ChemicalIdRequestToService request, string language);
    }
}
