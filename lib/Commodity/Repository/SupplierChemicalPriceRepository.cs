/*
 * Reads supplier price rows, product properties, product relations and product intros, keyed by
 * CAS number or CBNumber. Each method opens the configured default database, binds its inputs as
 * parameters and returns either the first result table or one scalar passed through
 * Utils.GetString. Price lists come back cheapest first, with ID breaking ties, so that equal
 * prices keep a fixed order. Relation lookups come in two mirror forms that read the same link
 * table in opposite directions.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.ChemicalPrice;

namespace Com.ZenmeTro.Commodity.Repository
{
    public class SupplierChemicalPriceRepository : ISupplierChemicalPriceRepository
    {
        /// <summary>
        /// 某CAS号的价格（国内市场 ShowType CN）；供应商名为价格行自带的名称，否则取 CBSID 供应商的中文（zh-cn）或英文名
        /// </summary>
        public DataTable GetSupplierChemicalPrices(string cas, string priceType, string language)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Only rows with ShowType 'CN' are returned. The LEFT JOIN keeps price rows whose
            // CBSID has no supplier record; those rows get a NULL name unless the price row
            // carries its own name.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.CAS, s.ProdName, COALESCE(s.SupplierName, CASE WHEN @Language = 'zh-cn' THEN c.SupplierCName ELSE c.SupplierEName END) AS SupplierName, s.Purity, s.Package, s.Price, s.KeyWords, s.UpdateTime FROM chembook.dbo.SupplierChemicalPrice s LEFT JOIN chembook.dbo.ChemBookSupplier c ON c.CBSID = s.CBSID WHERE s.CAS = @CAS AND s.PriceType = @PriceType AND s.ShowType = 'CN' ORDER BY s.Price, s.ID"))
            {
                db.AddInParameter(cmd, "@Language", DbType.String, language);
                db.AddInParameter(cmd, "@CAS", DbType.String, cas);
                db.AddInParameter(cmd, "@PriceType", DbType.String, priceType);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetProductPrices(string cbnumber, string priceType)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Unlike the CAS lookup, this method applies no ShowType filter, and SupplierName
            // comes only from the price row.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.CAS, s.ProdName, s.SupplierName, s.Purity, s.Package, s.Price, s.KeyWords, s.UpdateTime FROM chembook.dbo.SupplierChemicalPrice s WHERE s.CBNumber = @CBNumber AND s.PriceType = @PriceType ORDER BY s.Price, s.ID"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@PriceType", DbType.String, priceType);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetProductReagentPrice(string cbnumber, string priceType, int start, int pageSize)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // COUNT(*) OVER () is worked out before OFFSET/FETCH, so every returned row carries
            // the total number of matches. For example, with 45 matches, start 40 and pageSize 20,
            // the query returns 5 rows that each have RecordCount 45. A start past the end returns
            // no rows, so no count comes back either. Start is a row offset, not a page number.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.CAS, s.ProdName, s.SupplierName, s.Purity, s.Package, s.Price, s.KeyWords, s.UpdateTime, COUNT(*) OVER () AS RecordCount FROM chembook.dbo.SupplierChemicalPrice s WHERE s.CBNumber = @CBNumber AND s.PriceType = @PriceType ORDER BY s.Price, s.ID OFFSET @Start ROWS FETCH NEXT @PageSize ROWS ONLY"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@PriceType", DbType.String, priceType);
                db.AddInParameter(cmd, "@Start", DbType.Int32, start);
                db.AddInParameter(cmd, "@PageSize", DbType.Int32, pageSize);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public string GetProductCBNumberByName(string name)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The one input is compared against the English name, the CAS number and the IUPAC
            // name. When several products match, TOP 1 with ORDER BY CBNumber picks the lowest
            // CBNumber.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT TOP 1 p.CBNumber FROM chembook.dbo.ChemBookProduct p WHERE p.ProdEName = @Name OR p.CAS = @Name OR p.IUPACName = @Name ORDER BY p.CBNumber"))
            {
                db.AddInParameter(cmd, "@Name", DbType.String, name);
                // ExecuteScalar yields null when nothing matches, and that value is then passed to
                // Utils.GetString.
                return Com.ZenmeTro.Utils.Utils.GetString(db.ExecuteScalar(cmd));
            }
        }

        public DataTable GetProductProperty(string cbnumber, string type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Properties are ordered by Sort first and use PropertyName as a tiebreaker.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT r.PropertyName, r.PropertyValue FROM chembook.dbo.ChemBookProductProperty r WHERE r.CBNumber = @CBNumber AND r.Type = @Type ORDER BY r.Sort, r.PropertyName"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@Type", DbType.String, type);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetProductPropertyByCas(string cas, string type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The properties are reached through the product's CAS number, so if several products
            // share that CAS, the properties of all of them are merged into one table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT r.PropertyName, r.PropertyValue FROM chembook.dbo.ChemBookProductProperty r JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber = r.CBNumber WHERE p.CAS = @CAS AND r.Type = @Type ORDER BY r.Sort, r.PropertyName"))
            {
                db.AddInParameter(cmd, "@CAS", DbType.String, cas);
                db.AddInParameter(cmd, "@Type", DbType.String, type);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetRelatedProduct(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Follows the links outward: the products this CBNumber points to through
            // RelateCBNumber. DISTINCT folds duplicate link rows.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT DISTINCT p.CBNumber, p.ProdEName, p.CAS FROM chembook.dbo.ChemBookProductRelate r JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber = r.RelateCBNumber WHERE r.CBNumber = @CBNumber ORDER BY p.CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetProductRelatedProduct(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Mirror of GetRelatedProduct: it returns the products whose links point at this
            // CBNumber.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT DISTINCT p.CBNumber, p.ProdEName, p.CAS FROM chembook.dbo.ChemBookProductRelate r JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber = r.CBNumber WHERE r.RelateCBNumber = @CBNumber ORDER BY p.CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetProductSuppliersByCBNumber(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // DISTINCT applies to the name and URL pair, so one supplier name with two different
            // URLs appears twice.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT DISTINCT s.SupplierName, s.SupplierUrl FROM chembook.dbo.SupplierChemicalPrice s WHERE s.CBNumber = @CBNumber ORDER BY s.SupplierName"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public string GetProductDescriptionInfo(string cbnumber, string language)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // If more than one intro row matches, ExecuteScalar takes the first column of the
            // first row.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT i.Intro FROM chembook.dbo.ChemBookProduct_Intro i WHERE i.CBNumber = @CBNumber AND i.Language = @Language"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@Language", DbType.String, language);
                return Com.ZenmeTro.Utils.Utils.GetString(db.ExecuteScalar(cmd));
            }
        }
    }
}
