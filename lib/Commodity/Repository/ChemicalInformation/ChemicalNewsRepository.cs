using Com.ZenmeTro.Infrastructure.Repository;
using System.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class ChemicalNewsRepository : IChemicalNewsRepository
    {
    

        public DataTable GetChemicalNews(string cbnumber)
        {
            return DbQuery.Table("SELECT TOP 10 NEWID, Title, WebUrl, InputTime FROM chembook.dbo.ChemicalNews WHERE CBNumber=@CBNumber ORDER BY InputTime DESC, NEWID DESC", "@CBNumber", cbnumber);
        }

        public DataTable GetXBCPID(string newId)
        {
            return DbQuery.Table("SELECT XBCPID FROM chembook.dbo.ChemicalNews WHERE NEWID=@NEWID", "@NEWID", newId);
        }


        public DataSet ProductIsMainProduct(string cbnumber)
        {
            return DbQuery.Run("SELECT CASE WHEN IsMain=1 THEN '1' ELSE '0' END AS IsMainProduct, ProductEnName, SeriesNumber AS ProdENameOrder, CAS, SeriesNumber AS CasOrder, SeriesNumber AS CBNumberOrder " +
                "FROM telvalio.dbo.TelvaLioSeriesProduct WHERE CBNumber=@CBNumber ORDER BY IsMain DESC OFFSET 0 ROWS FETCH NEXT 1 ROWS ONLY", "@CBNumber", cbnumber);
        }
}
}
