using System.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class ChemicalNewsRepository : IChemicalNewsRepository
    {
        /// <summary>
        /// 目录下各产品的资讯
        /// </summary>
        public DataTable GetCatalogNews(int catalogId)
        {
            return SqlQuery.Query("SELECT n.NEWID, n.Title, n.WebUrl FROM chembook.dbo.ChemicalNews n"
                + " JOIN chembook.dbo.ChemBookProductMainClassUnicode c ON c.Compare_TEXT=n.CBNumber WHERE c.ParentMCID=@ParentMCID ORDER BY n.InputTime DESC",
                "@ParentMCID", catalogId).Tables[0];
        }
    }
}
