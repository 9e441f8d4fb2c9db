using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalRepository
    {
        DataTable GetChemical(string cbnumber);
        DataSet GetImageProduct(string cbnumber);
        object GetProductDescription(string cbnumber, string language);
        DataTable GetSynonyms(string cbnumber, string language);
        object GetIPType(long ip);
        object GetCompanyAuthenticationID(string userName);
        DataSet GetChemicalsOfSupplier(int cbsid, int skip, int take);
        DataTable GetAreaFreeProductCount(string cbnumber);
        DataSet GetFreeProduct(string cbnumber, int skip, int take, int areaId);
        DataTable GetRelatedProduct(string cbnumber);
        DataTable GetSupplierLatestrelease(string cbnumber);
        DataTable GetCompanyInformation(int cbsid);
        DataTable GetEnterprisePhysicalExamination(int cbsid);
        DataSet GetFreeProductBySupplyNumber(int cbsid, int skip, int take);
    }
}
