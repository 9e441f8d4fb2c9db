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
        IList<ChemicalViewModel> GetGeneralChemicals(string language, PagerSetting pager);
        IList<ChemicalViewModel> GetChemicals(CasIndexRequestToService request, string language, PagerSetting pager);
        IList<ChemicalViewModel> GetChemicals(SupplierIdRequestToService request, string language, PagerSetting pager);
        IList<ChemicalForRelateViewModel> GetChemicals(ChemicalIdRequestToService request, string language);
        ChemicalViewModel GetChemical(ChemicalIdRequestToService request, string language);
        IList<ChemicalForCasViewModel> GetChemical(CasRequestToService request, string language);
        string GetStructImage(ChemicalIdRequestToService request);
        string GetCasDBUrl(ChemicalIdRequestToService request, string language);
        string GetReWriteUrl(string id);
        IList<SupplierViewModel> GetProductSuppliers(CasIndexRequestToService request, string language, PagerSetting pager);
        SupplierViewModel GetProductSupplierDetail(int supplierId, string language);
    }
}
