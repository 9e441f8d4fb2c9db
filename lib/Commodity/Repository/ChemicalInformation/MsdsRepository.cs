using Com.ZenmeTro.Infrastructure.Repository;
using System.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class MsdsRepository : IMsdsRepository
    {
    

        public DataTable GetMsdsTitles(string cbnumber, string language)
        {
            return DbQuery.Table("SELECT CBNumber, Title, URL FROM chembook.dbo.ChemBookMSDS WHERE CBNumber=@CBNumber AND Language=@Language ORDER BY MSDSID", "@CBNumber", cbnumber, "@Language", language);
        }

        public DataTable GetGHS(string cbnumber)
        {
            return DbQuery.Table("SELECT Symbol, SignalWord FROM chembook.dbo.ChemBookProductGHS WHERE CBNumber=@CBNumber ORDER BY GHSID", "@CBNumber", cbnumber);
        }

        public DataTable GetGHSPHCode(string cbnumber, string codeType)
        {
            return DbQuery.Table("SELECT Code, Statement FROM chembook.dbo.ChemBookProductGHSCode WHERE CBNumber=@CBNumber AND CodeType=@CodeType ORDER BY Code", "@CBNumber", cbnumber, "@CodeType", codeType);
        }
}
}
