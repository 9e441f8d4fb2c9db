/*
 * Answers supplier questions for a product or for one supplier: where the suppliers are, a paged
 * list of them, their details and their content entries by type. The shared ScopeSql fragment adds
 * the same domestic, foreign or all-suppliers filter to both the area query and the paged query,
 * so the two stay consistent. The paged query builds its filter text once and uses it for both the
 * page and the count, so the total always describes the same row set. Language is passed as a 1/0
 * @Chinese flag that the SQL uses to choose between Chinese and English columns.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.EnterPrise.BasicInformation;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.EnterPrise.Repository
{
    public class SupplierModelRepository : ISupplierModelRepository
    {
        public string GetSupplierUrlForPriceReagent(string id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Looks up the SupplierUrl stored on one price row.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.SupplierUrl FROM chembook.dbo.SupplierChemicalPrice s WHERE s.ID = @ID"))
            {
                db.AddInParameter(cmd, "@ID", DbType.String, id);
                return Com.ZenmeTro.Utils.Utils.GetString(db.ExecuteScalar(cmd));
            }
        }


        /// <summary>
        /// 供应商范围条件：GN 国内(SNationality='China')，GW 国外，ALL 全部
        /// </summary>
        private const string ScopeSql = " AND (@Scope = 'ALL' OR (@Scope = 'GN' AND s.SNationality = 'China') OR (@Scope = 'GW' AND COALESCE(s.SNationality, '') <> 'China'))";

        /// <summary>
        /// 某产品的供应商所在地区（国内为省份，国外为国家）及供应商数目
        /// </summary>
        public DataTable GetDistributionAreaForSupplier(string cbnumber, string scope, bool chinese)
        {
            // ScopeSql admits a row when @Scope is 'ALL', when it is 'GN' and the supplier's
            // nationality is 'China', or when it is 'GW' and the nationality is anything else. A
            // NULL nationality counts as foreign because of COALESCE. Any other scope value
            // matches no rows.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Rows are grouped by ProviceId alone, and MAX picks one name per group: the province
            // name for Chinese suppliers, otherwise the nationality in the chosen language.
            // COUNT(*) counts supplier-product rows, so a supplier listed twice for the product is
            // counted twice.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ProviceId AS ProvId, MAX(CASE WHEN s.SNationality = 'China' THEN (CASE WHEN @Chinese = 1 THEN p.province ELSE p.province_EN END) WHEN @Chinese = 1 THEN s.SCNationality ELSE s.SNationality END) AS Name, COUNT(*) AS SupplierCount FROM chembook.dbo.ChemBookSupplierProduct sp JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = sp.CBSID LEFT JOIN telvalio.dbo.Province p ON p.provId = s.ProviceId WHERE sp.CBNumber = @CBNumber" + ScopeSql + " GROUP BY s.ProviceId ORDER BY s.ProviceId"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@Scope", DbType.String, scope);
                // The bool is sent as 1 or 0 because the SQL compares @Chinese with 1.
                db.AddInParameter(cmd, "@Chinese", DbType.Int32, chinese ? 1 : 0);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 某产品的供应商（一页）及总数；proviceId 1000/1001 为全部地区
        /// </summary>
        public DataSet GetSuppliers(string cbnumber, string scope, int proviceId, int skip, int take, bool chinese)
        {
            // A ProviceId of 1000 or 1001 turns off the province filter, and any other value must
            // equal the supplier's ProviceId. Because the same text feeds both statements, the
            // count matches the filtered rows.
            const string where = " FROM chembook.dbo.ChemBookSupplierProduct sp JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = sp.CBSID WHERE sp.CBNumber = @CBNumber AND (@ProviceId IN (1000, 1001) OR s.ProviceId = @ProviceId)" + ScopeSql;
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The Chinese name is used only when @Chinese is 1 and SupplierCName is not empty. A
            // NULL SupplierCName makes the comparison unknown, so it also falls back to
            // SupplierEName. Table 0 is the page ordered by HWOrderValue descending, then CBSID;
            // table 1 holds Total.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.CBSID, CASE WHEN @Chinese = 1 AND s.SupplierCName <> '' THEN s.SupplierCName ELSE s.SupplierEName END AS SupplierName, CASE WHEN @Chinese = 1 THEN s.SCNationality ELSE s.SNationality END AS Nationality, s.Tel, s.Fax, s.Email, s.URL" + where + " ORDER BY s.HWOrderValue DESC, s.CBSID OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*) AS Total" + where))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@Scope", DbType.String, scope);
                db.AddInParameter(cmd, "@ProviceId", DbType.Int32, proviceId);
                db.AddInParameter(cmd, "@Skip", DbType.Int32, skip);
                db.AddInParameter(cmd, "@Take", DbType.Int32, take);
                db.AddInParameter(cmd, "@Chinese", DbType.Int32, chinese ? 1 : 0);
                return db.ExecuteDataSet(cmd);
            }
        }

        public DataTable GetSupplier(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Gives an empty table for an unknown CBSID.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.CBSID, s.SupplierCName, s.SupplierEName, s.SCNationality, s.SNationality, s.Tel, s.Fax, s.Email, s.URL, s.Summary FROM chembook.dbo.ChemBookSupplier s WHERE s.CBSID = @CBSID"))
            {
                db.AddInParameter(cmd, "@CBSID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 供应商的新闻(N)或活动(A)，新的在前
        /// </summary>
        public DataTable GetSupplierCms(int supplierId, string type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Type filters the content kind, and the newest entries come first, with Id breaking
            // ties between equal InputTime values.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT Id, SupplierId, Title, Content, InputTime FROM chembook.dbo.SupplierCms WHERE SupplierId = @SupplierId AND Type = @Type ORDER BY InputTime DESC, Id DESC"))
            {
                db.AddInParameter(cmd, "@SupplierId", DbType.Int32, supplierId);
                db.AddInParameter(cmd, "@Type", DbType.String, type);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetSupplierCmsById(int id, string type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Both Id and Type must match, so an entry of a different type than the one asked for
            // gives an empty table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT Id, SupplierId, Title, Content, InputTime FROM chembook.dbo.SupplierCms WHERE Id = @Id AND Type = @Type"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int32, id);
                db.AddInParameter(cmd, "@Type", DbType.String, type);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public System.Data.DataTable GetSuppliersOfProduct(string cbnumber, int proviceId)
        {
            // This query always needs an exact ProviceId match. It has no 1000/1001 shortcut and
            // no scope filter, and it also returns URLCN.
            return SqlQuery.Query("SELECT s.CBSID, s.SupplierCName, s.SupplierEName, s.SCNationality, s.SNationality, s.Tel, s.Fax, s.Email, s.URL, s.URLCN FROM chembook.dbo.ChemBookSupplierProduct p " +
                "JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=p.CBSID WHERE p.CBNumber=@CBNumber AND s.ProviceId=@ProviceId ORDER BY s.HWOrderValue DESC, s.CBSID", "@CBNumber", cbnumber, "@ProviceId", proviceId).Tables[0];
        }
    }
}
