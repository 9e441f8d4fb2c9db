/*
 * Serves news and product rows for chemical pages from chembook and telvalio tables. Product news
 * comes from ChemicalNews by CBNumber or NEWID. English articles in News_EN are joined to
 * NewsCategory and can be listed a page at a time, counted for paging, fetched by WebUrl or Title,
 * and surrounded by related and neighboring articles. The rest return product name, structure,
 * CAS, main-product and supplier-price rows for a CBNumber. Most methods run inline parameterized
 * SQL on a freshly created default Database and dispose the command, and the last two go through
 * SqlQuery.Query.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class ChemicalNewsRepository : IChemicalNewsRepository
    {
        public DataTable GetChemicalNews(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Newest first, with NEWID DESC breaking ties between items that share an InputTime so
            // the order stays stable.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT c.NEWID, c.CBNumber, c.Title, c.Source, c.Content, c.WebUrl, c.InputTime FROM chembook.dbo.ChemicalNews c WHERE c.CBNumber = @CBNumber ORDER BY c.InputTime DESC, c.NEWID DESC"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetChemicalNewsById(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Same columns as GetChemicalNews, filtered by NEWID instead of CBNumber. An unknown
            // id gives an empty table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT c.NEWID, c.CBNumber, c.Title, c.Source, c.Content, c.WebUrl, c.InputTime FROM chembook.dbo.ChemicalNews c WHERE c.NEWID = @ID"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetNews_EN(string indexValue, string all, int start, int pageSize)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // When @IndexValue equals @All the category filter is off and every article is listed.
            // Otherwise only articles whose category's categoryname_format equals @IndexValue are
            // listed. start is a zero-based row offset, not a page number: page 3 at pageSize 10
            // needs start 20. pageSize must be at least 1. Month, day and year come back as
            // separate columns.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT MONTH(n.InputTime) AS inputTimeMonth, DAY(n.InputTime) AS inputTimeDay, YEAR(n.InputTime) AS inputTimeYear, n.ID, n.Title, n.MainTxt, n.Descripton, n.WebUrl, c.CategoryName, c.categoryname_format, c.Description FROM chembook.dbo.News_EN n JOIN chembook.dbo.NewsCategory c ON c.CategoryID = n.CategoryID WHERE (@IndexValue = @All OR c.categoryname_format = @IndexValue) ORDER BY n.InputTime DESC, n.ID DESC OFFSET @Start ROWS FETCH NEXT @PageSize ROWS ONLY"))
            {
                db.AddInParameter(cmd, "@IndexValue", DbType.String, indexValue);
                db.AddInParameter(cmd, "@All", DbType.String, all);
                db.AddInParameter(cmd, "@Start", DbType.Int32, start);
                db.AddInParameter(cmd, "@PageSize", DbType.Int32, pageSize);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable NewsCategory()
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT c.CategoryID, c.CategoryName, c.categoryname_format FROM chembook.dbo.NewsCategory c ORDER BY c.CategoryID"))
            {
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetNews_PageCount(string indexValue, string all, int pageSize)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Uses the same filter as GetNews_EN so the totals match the listed pages. Pages is
            // ceiling division in integer arithmetic: 45 articles at pageSize 10 give (45+9)/10 =
            // 5. A pageSize of 0 raises a divide-by-zero error in SQL Server.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) AS Total, FLOOR((COUNT(*) + @PageSize - 1) / @PageSize) AS Pages FROM chembook.dbo.News_EN n JOIN chembook.dbo.NewsCategory c ON c.CategoryID = n.CategoryID WHERE (@IndexValue = @All OR c.categoryname_format = @IndexValue)"))
            {
                db.AddInParameter(cmd, "@IndexValue", DbType.String, indexValue);
                db.AddInParameter(cmd, "@All", DbType.String, all);
                db.AddInParameter(cmd, "@PageSize", DbType.Int32, pageSize);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetNewsInfo_EN(string webUrl)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The list, related and neighbor queries all return WebUrl, so this is how a full
            // article is fetched from their rows. CBNumber and CategoryID are the keys that
            // GetNewQusInfoEn and GetProductNewsInfo take.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT MONTH(n.InputTime) AS inputTimeMonth, DAY(n.InputTime) AS inputTimeDay, YEAR(n.InputTime) AS inputTimeYear, c.CategoryName, n.Title, n.MainTxt, n.KeyWords, n.Descripton, n.CBNumber, n.CategoryID FROM chembook.dbo.News_EN n JOIN chembook.dbo.NewsCategory c ON c.CategoryID = n.CategoryID WHERE n.WebUrl = @WebUrl"))
            {
                db.AddInParameter(cmd, "@WebUrl", DbType.String, webUrl);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetNewInfo(string title)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Exact Title match. Articles sharing a title all come back.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT n.ID, n.CategoryID, c.CategoryName FROM chembook.dbo.News_EN n JOIN chembook.dbo.NewsCategory c ON c.CategoryID = n.CategoryID WHERE n.Title = @Title"))
            {
                db.AddInParameter(cmd, "@Title", DbType.String, title);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetProInfo(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns the structure image URL, English name and CAS for one CBNumber, or an empty
            // table when there is none.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT p.StructureURL, p.ProdEName, p.CAS FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber = @CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetProductNewsInfo(string categoryId, int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns up to five newest articles in the category, excluding article @ID.
            // categoryId arrives as a string and is bound as DbType.String.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT TOP 5 MONTH(n.InputTime) AS inputTimeMonth, DAY(n.InputTime) AS inputTimeDay, YEAR(n.InputTime) AS inputTimeYear, n.Title AS NewsTitle, n.WebUrl FROM chembook.dbo.News_EN n WHERE n.CategoryID = @CategoryID AND n.ID <> @ID ORDER BY n.InputTime DESC, n.ID DESC"))
            {
                db.AddInParameter(cmd, "@CategoryID", DbType.String, categoryId);
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetPrevOrNext_News(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Neighbors are chosen by ID, not by date. With IDs 5, 8 and 12 and @ID 8, rows 5 and
            // 12 come back in that order, so row 0 is the previous article and row 1 the next. At
            // the first or last article only one row is returned, and @ID itself need not exist.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT MONTH(n.InputTime) AS inputTimeMonth, DAY(n.InputTime) AS inputTimeDay, YEAR(n.InputTime) AS inputTimeYear, n.MainTxt, n.WebUrl, n.Title FROM chembook.dbo.News_EN n WHERE n.ID = (SELECT MAX(p.ID) FROM chembook.dbo.News_EN p WHERE p.ID < @ID) OR n.ID = (SELECT MIN(x.ID) FROM chembook.dbo.News_EN x WHERE x.ID > @ID) ORDER BY n.ID"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetNewQusInfoEn(string cbnumber, int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns up to five newest English articles for the same CBNumber, excluding article
            // @ID.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT TOP 5 MONTH(n.InputTime) AS inputTimeMonth, DAY(n.InputTime) AS inputTimeDay, YEAR(n.InputTime) AS inputTimeYear, n.MainTxt, n.WebUrl, n.Title FROM chembook.dbo.News_EN n WHERE n.CBNumber = @CBNumber AND n.ID <> @ID ORDER BY n.InputTime DESC, n.ID DESC"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataSet GetImageProduct(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // One batch returns two result sets. Tables[0] lists the supplier products for the
            // CBNumber. Tables[1] holds their price rows, cheapest first, which the caller matches
            // to Tables[0] through TelvaLioProductOfSuppliersID.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.ProdEName, s.ProductImgURL, s.UpdateTime, s.CAS, s.MinOrder, s.Purity, s.SupplyAbility FROM telvalio.dbo.TelvaLioProductOfSuppliers s WHERE s.CBNumber = @CBNumber ORDER BY s.ID; SELECT p.TelvaLioProductOfSuppliersID, p.SupplierListPrice, p.Unit FROM telvalio.dbo.TelvaLioProductOfSuppliersPrice p JOIN telvalio.dbo.TelvaLioProductOfSuppliers s ON s.ID = p.TelvaLioProductOfSuppliersID WHERE s.CBNumber = @CBNumber ORDER BY p.SupplierListPrice"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd);
            }
        }

        public DataSet GetProductNameAndStructureByCBNumber(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The DataSet has a single table, so callers read Tables[0].
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT p.ProdEName, p.StructureURL FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber = @CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd);
            }
        }

        public DataSet ProductIsMainProduct(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns IsMainProduct and the order columns for the CBNumber. The table is empty
            // when MainProduct has no row for it.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT m.IsMainProduct, m.ProductEnName, m.ProdENameOrder, m.CAS, m.CasOrder, m.CBNumberOrder FROM chembook.dbo.MainProduct m WHERE m.CBNumber = @CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd);
            }
        }

        public DataSet GetTelvaLioProductCASDetail(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Reads the same product row as GetProInfo but returns CBNumber, English name and CAS
            // inside a DataSet.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT p.CBNumber, p.ProdEName, p.CAS FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber = @CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// 目录下各产品的资讯
        /// </summary>
        public DataTable GetCatalogNews(int catalogId)
        {
            // Joins news to catalog leaves whose Compare_TEXT equals the news CBNumber. A
            // catalog's news is therefore the news of the products listed directly under it,
            // newest first, and only the first result table is returned.
            return SqlQuery.Query("SELECT n.NEWID, n.Title, n.WebUrl FROM chembook.dbo.ChemicalNews n"
                + " JOIN chembook.dbo.ChemBookProductMainClassUnicode c ON c.Compare_TEXT=n.CBNumber WHERE c.ParentMCID=@ParentMCID ORDER BY n.InputTime DESC",
                "@ParentMCID", catalogId).Tables[0];
        }

        public DataTable GetXBCPID(string newId)
        {
            // newId is passed as a string, while GetChemicalNewsById binds NEWID as Int32.
            return SqlQuery.Query("SELECT XBCPID FROM chembook.dbo.ChemicalNews WHERE NEWID=@NEWID", "@NEWID", newId).Tables[0];
        }
    }
}
