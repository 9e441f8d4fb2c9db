/*
 * Declares the main chemical read surface. Most members take a ChemicalIdRequestToService, many
 * also take a language string, and they return view models. Paged lists take a PagerSetting or an
 * explicit page index and size. Several members return a DataSet, string or object instead of a
 * view model. GetChemical and GetChemicals are overloaded on request type, so passing a
 * CasIndexRequestToService, SupplierIdRequestToService, CasRequestToService or
 * ChemicalIdRequestToService selects a different member with a different return shape.
 */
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
        /// <summary>
        /// Paging is given as explicit page and pageSize ints rather than a PagerSetting.
        /// </summary>
        DataSet ImageProduct_Globa(int page, int pageSize);
        ChemicalViewModel GetChemical(ChemicalIdRequestToService request, string language);
        IList<ChemicalForRelateViewModel> GetChemicals(ChemicalIdRequestToService request, string language);
        string GetCasDBUrl(ChemicalIdRequestToService request, string language);
        string[] GetGovermentforbidProductNum(string cbnumber);
        string GetIPType(string ip);
        string GetCompanyAuthenticationID(string userName);
        IList<ChemicalViewModel> GetGeneralChemicals(string language, PagerSetting pager);
        IList<ChemicalViewModel> GetChemicals(CasIndexRequestToService request, string language, PagerSetting pager);
        IList<ChemicalViewModel> GetChemicals(SupplierIdRequestToService request, string language, PagerSetting pager);
        /// <summary>
        /// This GetChemical overload takes a CasRequestToService and returns a list, unlike the
        /// ChemicalIdRequestToService overload, which returns a single ChemicalViewModel.
        /// </summary>
        IList<ChemicalViewModel> GetChemical(CasRequestToService request, string language);
        string GetStructImage(ChemicalIdRequestToService request);
        string GetReWriteUrl(string id);
        IList<SupplierViewModel> GetProductSuppliers(CasIndexRequestToService request, string language, PagerSetting pager);
        SupplierViewModel GetProductSupplierDetail(int supplierId, string language);
        DataSet GetImageProduct(string cbnumber);
        string GetProductDescription(string cbnumber);
        SynonymViewModel GetSynonym(ChemicalIdRequestToService request, string language);
        IList<AreaProductViewModel> GetAreaFreeProductCount(ChemicalIdRequestToService request);
        ProductInfoAndDescriptonViewModel GetGetProductInfoAndDescripton(ChemicalIdRequestToService request, string language);
        /// <summary>
        /// Paging uses pageIndex and pageSize ints, and areaId is passed as a string rather than a
        /// number.
        /// </summary>
        IList<FreeProductViewModel> GetFreeProduct(ChemicalIdRequestToService request, int pageIndex, int pageSize, string areaId);
        IList<ChemicalViewModel> GetRelatedProduct(ChemicalIdRequestToService request);
        IList<FreeProductViewModel> GetSupplierLatestrelease(ChemicalIdRequestToService request);
        CompanyInformationViewModel GetCompanyInformation(ChemicalIdRequestToService request);
        EnterprisePhysicalExaminationViewModel GetEnterprisePhysicalExaminationModel(ChemicalIdRequestToService request);
        /// <summary>
        /// Returns object, so callers must cast or inspect the result themselves; it uses the same
        /// pageIndex and pageSize pair as GetFreeProduct.
        /// </summary>
        object GetFreeProductBySupplyNumber(string supplyNumber, int pageIndex, int pageSize);

        bool VerifyIP(string ip);
        IEnumerable<ChemicalPrecisionKeyWordViewModel> GetPrecisionChemicalForSearch(string keyWord);
        TotalChemicalViewModel TotalChemicalResources(string cbnumber);
        string GetChemicalSummary(ChemicalIdRequestToService request, string language);
        IList<ChemicalPropertyViewModel> GetChemicalPropertyForNature(ChemicalIdRequestToService request, string language);
        IList<ChemicalPropertyViewModel> GetChemicalPropertyForUse(ChemicalIdRequestToService request, string language);
        IList<ChemicalPropertyViewModel> GetChemicalPropertyForOther(ChemicalIdRequestToService request, string language);
        IList<RawMaterialsViewModel> GetChemicalsForRawMaterials(ChemicalIdRequestToService request, string language);
        IList<ChemicalForRelateViewModel> RelatedChemicalCatalog(ChemicalIdRequestToService request, string language);
        /// <summary>
        /// GetChemicalOld and GetChemicalPropertyForNatureOld share their signatures with
        /// GetChemical and GetChemicalPropertyForNature, so switching between them needs no change
        /// to the arguments.
        /// </summary>
        ChemicalViewModel GetChemicalOld(ChemicalIdRequestToService request, string language);
        IList<ChemicalPropertyViewModel> GetChemicalPropertyForNatureOld(ChemicalIdRequestToService request, string language);
        /// <summary>
        /// Takes a market string where the neighbouring members take a language string.
        /// </summary>
        IList<ChemicalProductPriceViewModel> GetChemicalProductPrice(ChemicalIdRequestToService request, string market);
        string GetProdNameFromCBNumber(string cbnumber);
        DataSet GetNFPA(string cbnumber, string ip, string language);
        DataSet GetNFPADescription(string language);
        string GetNavigateKR(string id, string krName);
    }
}
