using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalRepository
    {
        DataTable GetChemicals(string cbnumber, string symbolType);
        DataTable GetGovermentforbidProductNum(string cbnumber);
        string GetIPType(string ip);
        string GetCompanyAuthenticationID(string userName);
        DataSet GetNewChemicals(string language, int skip, int take);
        DataSet GetGeneralChemicals(string language, int skip, int take);
        DataSet GetChemicalsByCasIndex(int indexId, string language, int skip, int take);
        DataSet GetChemicalsBySupplier(int supplierId, string language, int skip, int take);
        DataTable GetChemical(string cbNumber, string language);
        DataSet GetProductSuppliers(int indexId, int skip, int take);
        DataTable GetSupplier(int supplierId);
        string GetReWriteUrl(string id);
    }
}
