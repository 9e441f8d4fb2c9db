using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalRepository
    {
        DataSet GetNewChemicals(int skip, int take);
        DataTable GetInquiryList();
        DataSet ImageProduct_Globa(int skip, int take);
    

        DataTable GetChemical(string cbnumber);
        DataTable GetChemicalsByCas(string cas);
        DataTable GetSynonyms(string cbnumber, string language);
        DataTable GetIntro(string cbnumber, string language);
        DataTable GetProperties(string cbnumber, string symbolType);
        DataTable GetRelates(string cbnumber, string symbolType);
        DataTable GetRelatedChemicalCatalog(string cbnumber);
        DataTable GetIPType(long ip);
        DataTable GetCompanyAuthenticationID(string userName);
        DataTable GetProductPrice(string cbnumber, string market);
        DataSet GetNFPA(string cbnumber);
        DataSet GetNFPADescription(string language);
}
}
