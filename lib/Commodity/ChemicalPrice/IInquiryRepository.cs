using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalPrice
{
    public interface IInquiryRepository
    {
        DataTable GetTotalTaskFromPurchaseUser(string userName);

        DataTable GetTotalTaskFromSupplierUser(string userName);

        DataSet GetQuoteByMark(string userName);

        DataSet GetInquiryByMark(string userName);

        DataSet GetBusinessModel();

        DataSet GetCompanytype();

        DataSet GetAllNationality();

        DataSet GetAreaOfInterest();

        DataTable GetPersonalInfo(string userName);

        int CheckUserPasswordOriginal(string md5Password, string userName);

        int SavePassWord(string md5Password, string userName);

        DataTable GetProvInfo(int nationalityId);

        DataTable GetAllCity(int provinceId);

        int SavePersonalInfo(string userName, string realName, string companyNameCN, string companyNameEN, string email, string mobile, string tel, string address,
            int nationalityId, int provinceId, int cityId, int businessModelId, int companyTypeId, int areaOfInterestId);
    }
}
