using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IInquiryService
    {
        int GetTotalTaskFromPurchaseUser(string userName);

        int GetTotalTaskFromSupplierUser(string userName);

        DataSet GetQuoteByMark(string userName);

        DataSet GetInquiryByMark(string userName);

        DataSet GetBusinessModel();

        DataSet GetCompanytype();

        DataSet GetAllNationality();

        DataSet GetAreaOfInterest();

        PersonalInfoModel GetPersonalInfo(string userName);

        string detectionPasswordMsg(string pwd, string pwdpolicy);

        int CheckUserPasswordOriginal(string md5Password, string userName);

        int SavePassWord(string password, string md5Password, string userName);

        DataTable GetProvInfo(int countryId);

        DataTable GetAllCity(int provinceId);

        int SavePersonalInfo(PersonalInfoModel info, string userName);

        InquiryContractViewModel GetInquiryContract(long inquiryId);
    }
}
