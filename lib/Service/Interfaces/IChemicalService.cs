using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalService
    {
        IList<ChemicalForNewViewModel> GetNewChemicals(string language, PagerSetting pager);
        DataTable GetInquiryList();
        DataSet ImageProduct_Globa(int page, int pageSize);
        ChemicalViewModel GetChemical(ChemicalIdRequestToService request, string language);
        IList<ChemicalForRelateViewModel> GetChemicals(ChemicalIdRequestToService request, string language);
        string GetCasDBUrl(ChemicalIdRequestToService request, string language);
        string[] GetGovermentforbidProductNum(string cbnumber);
        string GetIPType(string ip);
        string GetCompanyAuthenticationID(string userName);
    }
}
