using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalPrice
{
    public interface IInquiryRepository
    {
        object AddWebUserEnquiry(string userName, string cbnumber);
        DataTable GetSuppliers(string[] cbsids);
        void AddWebUserEnquiryContent(int wueqid, int cbsid, string cbnumber, string userName, string companyName, string contactName, string tel, string fax, string email, string eqNote);
        DataTable GetChemical(string cbnumber);
    }
}
