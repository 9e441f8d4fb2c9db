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
        object AddWebUserEnquiry(string userName, string cbnumber);
        DataTable GetSuppliers(string[] cbsids);
        void AddWebUserEnquiryContent(int wueqid, int cbsid, string cbnumber, string userName, string companyName, string contactName, string tel, string fax, string email, string eqNote);
        DataTable GetChemical(string cbnumber);
    }
}
