/*
 * Reads safety data for chemical products from the chembook database: GHS symbol and signal-word
 * rows, code and statement rows of a given code type, and MSDS documents per language, including a
 * paged list of products that have them. The methods share no state and are independent. Some
 * build their commands directly through Enterprise Library, and others go through the SqlQuery
 * helper.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class MsdsRepository : IMsdsRepository
    {
        public DataTable GetGHS(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT g.Symbol, g.SignalWord FROM chembook.dbo.ChemBookProductGHS g WHERE g.CBNumber = @CBNumber ORDER BY g.Symbol"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// codeType narrows the rows to one kind of code for the product; a type with no stored
        /// rows simply gives an empty table.
        /// </summary>
        public DataTable GetGHSPHCode(string cbnumber, string codeType)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT g.Code, g.Statement FROM chembook.dbo.ChemBookProductGHSCode g WHERE g.CBNumber = @CBNumber AND g.CodeType = @CodeType ORDER BY g.Code"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@CodeType", DbType.String, codeType);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 有MSDS的产品, msdsLanguage: CN 或 EN; 分页: 行, 总数
        /// </summary>
        public DataSet GetChemicalsForMsds(string msdsLanguage, int skip, int take)
        {
            const string from = " FROM chembook.dbo.ChemBookMSDS m JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=m.CBNumber WHERE m.Language=@Language";
            // Both statements share the FROM and WHERE text, so the count in Tables[1] matches the
            // rows paged in Tables[0]. Paging runs in CBNumber order: skip 20 and take 10 return
            // the 21st to 30th products. Only 'CN' selects the Chinese name.
            return SqlQuery.Query("SELECT p.CBNumber, CASE @Language WHEN 'CN' THEN p.ProdCName ELSE p.ProdEName END AS Name, p.CAS" + from
                + " ORDER BY p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*)" + from,
                "@Language", msdsLanguage, "@Skip", skip, "@Take", take);
        }

        public DataTable GetMsds(string cbNumber, string msdsLanguage)
        {
            // Joins each MSDS row to its product, so a product with several MSDS rows in that
            // language yields several rows.
            return SqlQuery.Query("SELECT p.CBNumber, CASE @Language WHEN 'CN' THEN p.ProdCName ELSE p.ProdEName END AS Name, p.CAS, m.Title, m.Content"
                + " FROM chembook.dbo.ChemBookMSDS m JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=m.CBNumber WHERE m.CBNumber=@CBNumber AND m.Language=@Language",
                "@CBNumber", cbNumber, "@Language", msdsLanguage).Tables[0];
        }

        public DataTable GetMsdsTitles(string cbnumber, string language)
        {
            // Title list in MSDSID order, without the content column.
            return SqlQuery.Query("SELECT CBNumber, Title, URL FROM chembook.dbo.ChemBookMSDS WHERE CBNumber=@CBNumber AND Language=@Language ORDER BY MSDSID", "@CBNumber", cbnumber, "@Language", language).Tables[0];
        }
    }
}
