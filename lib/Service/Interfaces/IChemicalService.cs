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
        IList<ChemicalViewModel> GetChemical(CasRequestToService request, string language);
        IList<string> GetSynonym(ChemicalIdRequestToService request, string language);
        string GetChemicalSummary(ChemicalIdRequestToService request, string language);
        IList<ChemicalForRelateViewModel> GetChemicals(ChemicalIdRequestToService request, string language);
        IList<ChemicalPropertyViewModel> GetChemicalPropertyForNature(ChemicalIdRequestToService request, string language);
        IList<ChemicalPropertyViewModel> GetChemicalPropertyForUse(ChemicalIdRequestToService request, string language);
        IList<ChemicalPropertyViewModel> GetChemicalPropertyForOther(ChemicalIdRequestToService request, string language);
        IList<RawMaterialsViewModel> GetChemicalsForRawMaterials(ChemicalIdRequestToService request, string language);
        IList<ChemicalForRelateViewModel> RelatedChemicalCatalog(ChemicalIdRequestToService request, string language);
        string GetIPType(string ip);
        string GetCompanyAuthenticationID(string userName);
        ChemicalViewModel GetChemicalOld(ChemicalIdRequestToService request, string language);
        IList<ChemicalPropertyViewModel> GetChemicalPropertyForNatureOld(ChemicalIdRequestToService request, string language);
        IList<ChemicalProductPriceViewModel> GetChemicalProductPrice(ChemicalIdRequestToService request, string market);
        string GetProdNameFromCBNumber(string cbnumber);
        string GetCasDBUrl(ChemicalIdRequestToService request, string language);
        DataSet GetNFPA(string cbnumber, string ip, string language);
        DataSet GetNFPADescription(string language);
        string GetNavigateKR(string id, string krName);
        string GetStructImage(ChemicalIdRequestToService request);
        IList<ChemicalViewModel> GetGeneralChemicals(string language, PagerSetting pager);
        IList<ChemicalViewModel> GetChemicals(CasIndexRequestToService request, string language, PagerSetting pager);
        string GetReWriteUrl(string id);
}
}
