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

        bool VerifyIP(string ip);
        IEnumerable<ChemicalPrecisionKeyWordViewModel> GetPrecisionChemicalForSearch(string keyWord);
        TotalChemicalViewModel TotalChemicalResources(string cbnumber);
    }
}
