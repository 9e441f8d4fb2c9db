using System.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class MsdsRepository : IMsdsRepository
    {
        /// <summary>
        /// 有MSDS的产品, msdsLanguage: CN 或 EN; 分页: 行, 总数
        /// </summary>
        public DataSet GetChemicalsForMsds(string msdsLanguage, int skip, int take)
        {
            const string from = " FROM chembook.dbo.ChemBookMSDS m JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=m.CBNumber WHERE m.Language=@Language";
            return SqlQuery.Query("SELECT p.CBNumber, CASE @Language WHEN 'CN' THEN p.ProdCName ELSE p.ProdEName END AS Name, p.CAS" + from
                + " ORDER BY p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*)" + from,
                "@Language", msdsLanguage, "@Skip", skip, "@Take", take);
        }

        public DataTable GetMsds(string cbNumber, string msdsLanguage)
        {
            return SqlQuery.Query("SELECT p.CBNumber, CASE @Language WHEN 'CN' THEN p.ProdCName ELSE p.ProdEName END AS Name, p.CAS, m.Title, m.Content"
                + " FROM chembook.dbo.ChemBookMSDS m JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=m.CBNumber WHERE m.CBNumber=@CBNumber AND m.Language=@Language",
                "@CBNumber", cbNumber, "@Language", msdsLanguage).Tables[0];
        }
    }
}
