using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IMsdsService
    {
        IList<GHSViewModel> GetGHS(ChemicalIdRequestToService request, string language, string ip);
        IList<GHSPHCodeViewModel> GetGHSPHCode(ChemicalIdRequestToService request, string language, string ip, string type);
    }
}
