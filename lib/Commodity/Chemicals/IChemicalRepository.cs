/*
 * Reads data for the chemical pages: pages of chemicals (new, general, by CAS index, by supplier)
 * and of suppliers, plus per-product description, synonyms, images, prices, properties, related
 * items and NFPA data. It also reads free-product listings, company details and IP checks. Paged
 * members take skip and take and return a DataSet.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalRepository
    {
        DataSet GetNewChemicals(string language, int skip, int take);
        DataSet GetGeneralChemicals(string language, int skip, int take);
        DataSet GetChemicalsByCasIndex(int indexId, string language, int skip, int take);
        DataSet GetChemicalsBySupplier(int supplierId, string language, int skip, int take);
        DataSet GetProductSuppliers(int indexId, int skip, int take);
        DataTable GetSupplier(int supplierId);
        string GetReWriteUrl(string id);
        DataTable GetChemical(string cbnumber);
        DataSet GetImageProduct(string cbnumber);
        /// <summary>
        /// Members typed object return an untyped scalar that the caller must convert.
        /// </summary>
        object GetProductDescription(string cbnumber, string language);
        DataTable GetSynonyms(string cbnumber, string language);
        /// <summary>
        /// Takes the address as a long, while VerifyIP takes it as a string.
        /// </summary>
        object GetIPType(long ip);
        object GetCompanyAuthenticationID(string userName);
        DataTable GetAreaFreeProductCount(string cbnumber);
        DataSet GetFreeProduct(string cbnumber, int skip, int take, int areaId);
        DataTable GetRelatedProduct(string cbnumber);
        DataTable GetSupplierLatestrelease(string cbnumber);
        DataTable GetCompanyInformation(int cbsid);
        DataTable GetEnterprisePhysicalExamination(int cbsid);
        DataSet GetFreeProductBySupplyNumber(int cbsid, int skip, int take);
        bool VerifyIP(string ip);
        DataTable GetPrecisionChemicalForSearch(string keyWord);
        DataTable TotalChemicalResources(string cbnumber);
        DataTable GetInquiryList();
        DataSet ImageProduct_Globa(int skip, int take);
        DataTable GetChemicalsByCas(string cas);
        DataTable GetIntro(string cbnumber, string language);
        DataTable GetProperties(string cbnumber, string symbolType);
        DataTable GetRelates(string cbnumber, string symbolType);
        DataTable GetRelatedChemicalCatalog(string cbnumber);
        DataTable GetProductPrice(string cbnumber, string market);
        DataSet GetNFPA(string cbnumber);
        DataSet GetNFPADescription(string language);
    }
}
