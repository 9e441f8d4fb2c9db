/*
 * Reads chemical supply rows and supplier product rows for display, always by binding parameters
 * and never by splicing values into SQL text. Each method opens the database named by
 * ConfigurationDatabase.DefaultDatabase, builds one command, adds its parameters and returns the
 * first result table. The one exception is the paged language listing, which returns the whole
 * DataSet so that the caller gets the page and the total count together. Methods that call
 * SqlQuery.Query pass parameter names and values as alternating arguments rather than building a
 * command themselves.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalSupplyRepository : IChemicalSupplyRepository
    {

        public DataTable GetChemicalSupply(int id)
        {
            // The Database is created on each call, so no connection state is kept between
            // methods. The DataSet is filled before the using block disposes the command, so the
            // returned table stays usable.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // An ID that does not exist gives an empty table rather than null.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.ProdName, s.Cas, s.SupplierId, s.SupplierName, s.Purity, s.Package, s.Price, s.Content, s.InputTime FROM chembook.dbo.ChemicalSupply s WHERE s.ID = @ID"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetRelatedChemicalsForSupply(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The self-join finds row o by ID and returns every other row s with the same
            // CBNumber. For example, if rows 5, 8 and 9 share one CBNumber, passing 5 gives 9 and
            // 8 in newest-first order. A missing ID or a NULL CBNumber gives no rows.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.ProdName, s.Cas, s.SupplierId, s.SupplierName, s.Purity, s.Package, s.Price, s.Content, s.InputTime FROM chembook.dbo.ChemicalSupply s JOIN chembook.dbo.ChemicalSupply o ON o.CBNumber = s.CBNumber WHERE o.ID = @ID AND s.ID <> @ID ORDER BY s.InputTime DESC, s.ID DESC"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetChemicalsSupplysForSupplier(int supplierId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // ID DESC breaks ties between equal InputTime values, so rows entered at the same
            // moment keep a fixed order.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.ProdName, s.Cas, s.SupplierId, s.SupplierName, s.Purity, s.Package, s.Price, s.Content, s.InputTime FROM chembook.dbo.ChemicalSupply s WHERE s.SupplierId = @SupplierId ORDER BY s.InputTime DESC, s.ID DESC"))
            {
                db.AddInParameter(cmd, "@SupplierId", DbType.Int32, supplierId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 某供应商供应的某产品
        /// </summary>
        public DataTable GetSupplierProducts(string cbNumber, int supplierId)
        {
            // Both conditions must match, so a product is returned only for that supplier and
            // CBNumber pair.
            return SqlQuery.Query("SELECT ProductID, CBNumber, CAS, ProdEName, Purity FROM chembook.dbo.SupplierProduct WHERE CBNumber=@CBNumber AND CBSID=@CBSID ORDER BY ProductID",
                "@CBNumber", cbNumber, "@CBSID", supplierId).Tables[0];
        }

        /// <summary>
        /// 目录下各产品的供应
        /// </summary>
        public DataTable GetCatalogSupplierProducts(int catalogId)
        {
            // There is no DISTINCT, so a product matched by several class rows under the same
            // ParentMCID is returned once per matching row.
            return SqlQuery.Query("SELECT s.ProductID, s.CBNumber, s.CAS, s.ProdEName, s.Purity FROM chembook.dbo.SupplierProduct s"
                + " JOIN chembook.dbo.ChemBookProductMainClassUnicode c ON c.Compare_TEXT=s.CBNumber WHERE c.ParentMCID=@ParentMCID ORDER BY s.ProductID",
                "@ParentMCID", catalogId).Tables[0];
        }

        /// <summary>
        /// 最新供应信息（skip 为起始行）：T0 一页记录，T1 总数
        /// </summary>
        public DataSet GetChemicalsForSupply(string language, int skip, int take)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The batch runs two statements, so the DataSet holds the page in table 0 and the
            // count in table 1. The count ignores skip and take. For example, skip 20 with take 10
            // gives rows 21 to 30. The LEFT JOIN keeps supply rows that have no supplier record.
            // COALESCE prefers the row's own ProdName and SupplierName, and otherwise falls back
            // to ProductName and to the supplier's Chinese name for 'zh-cn' or its English name
            // for any other language.
            using (DbCommand cmd = db.GetSqlStringCommand(
                "SELECT s.Id, s.CBNumber, s.ProductName, COALESCE(s.ProdName, s.ProductName) AS ProdName, s.Cas, s.CBSID, s.CBSID AS SupplierId, " +
                "COALESCE(s.SupplierName, CASE WHEN @Language='zh-cn' THEN p.SupplierCName ELSE p.SupplierEName END) AS SupplierName, s.Purity, s.Package, s.Price, s.Content, s.InputTime " +
                "FROM chembook.dbo.ChemicalSupply s LEFT JOIN chembook.dbo.ChemBookSupplier p ON p.CBSID=s.CBSID WHERE s.Language=@Language " +
                "ORDER BY s.InputTime DESC, s.Id DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; " +
                "SELECT COUNT(*) FROM chembook.dbo.ChemicalSupply WHERE Language=@Language"))
            {
                db.AddInParameter(cmd, "@Language", DbType.String, language);
                db.AddInParameter(cmd, "@Skip", DbType.Int32, skip);
                // SQL Server rejects a negative OFFSET and a FETCH count below 1, so skip must be
                // at least 0 and take at least 1.
                db.AddInParameter(cmd, "@Take", DbType.Int32, take);
                return db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// 某化学品的供应信息
        /// </summary>
        public DataTable GetChemicalsForSupply(string cbnumber, string language)
        {
            // The inner JOIN drops supply rows whose CBSID has no supplier record. The page is
            // fixed at the newest 20 rows.
            return SqlQuery.Query(
                "SELECT s.Id, s.CBNumber, s.ProductName, s.Cas, s.CBSID, CASE WHEN @Language='zh-cn' THEN p.SupplierCName ELSE p.SupplierEName END AS SupplierName, s.InputTime " +
                "FROM chembook.dbo.ChemicalSupply s JOIN chembook.dbo.ChemBookSupplier p ON p.CBSID=s.CBSID WHERE s.CBNumber=@CBNumber AND s.Language=@Language ORDER BY s.InputTime DESC, s.Id DESC OFFSET 0 ROWS FETCH NEXT 20 ROWS ONLY",
                "@CBNumber", cbnumber, "@Language", language).Tables[0];
        }
    }
}
