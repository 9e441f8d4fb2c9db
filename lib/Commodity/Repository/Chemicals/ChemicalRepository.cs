using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalRepository : IChemicalRepository
    {
        public DataTable GetChemicals(string cbnumber, string symbolType)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT p.CBNumber, p.ProdCName AS ProdName, p.ProdEName, p.CAS FROM chembook.dbo.ChemBookProductRelate r JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber = r.RelateCBNumber WHERE r.CBNumber = @CBNumber AND r.SymbolType = @SymbolType ORDER BY r.Sort, p.CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@SymbolType", DbType.String, symbolType);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetGovermentforbidProductNum(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT g.ProductNum, g.IsForbid FROM chembook.dbo.GovermentforbidProduct g WHERE g.CBNumber = @CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public string GetIPType(string ip)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT t.IPType FROM chembook.dbo.IPType t WHERE t.IP = @IP"))
            {
                db.AddInParameter(cmd, "@IP", DbType.String, ip);
                return Com.ZenmeTro.Utils.Utils.GetString(db.ExecuteScalar(cmd));
            }
        }

        public string GetCompanyAuthenticationID(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT a.CompanyAuthenticationID FROM telvalio.dbo.CompanyAuthentication a WHERE a.UserName = @UserName"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return Com.ZenmeTro.Utils.Utils.GetString(db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// 按语言取产品名: 中文 ProdCName, 日文 ProdJPName, 其他 ProdEName
        /// </summary>
        private const string NameColumn = "CASE @Language WHEN 'zh-cn' THEN p.ProdCName WHEN 'ja-jp' THEN COALESCE(p.ProdJPName, p.ProdEName) ELSE p.ProdEName END AS Name";

        public DataSet GetNewChemicals(string language, int skip, int take)
        {
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.InputTime FROM chembook.dbo.ChemBookProduct p ORDER BY p.InputTime DESC, p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct p",
                "@Language", language, "@Skip", skip, "@Take", take);
        }

        public DataSet GetGeneralChemicals(string language, int skip, int take)
        {
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF FROM chembook.dbo.ChemBookProduct p WHERE p.IsGeneral=1 ORDER BY p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct p WHERE p.IsGeneral=1",
                "@Language", language, "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// CAS索引下的产品: CAS号以索引前缀开头
        /// </summary>
        public DataSet GetChemicalsByCasIndex(int indexId, string language, int skip, int take)
        {
            const string from = " FROM chembook.dbo.ChemBookProduct p JOIN chembook.dbo.CasIndex i ON i.IndexID=@IndexID AND i.Type='C' AND p.CAS LIKE CONCAT(i.Prefix, '%')";
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF" + from + " ORDER BY p.CAS, p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*)" + from,
                "@IndexID", indexId, "@Language", language, "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// 供应商的产品
        /// </summary>
        public DataSet GetChemicalsBySupplier(int supplierId, string language, int skip, int take)
        {
            const string from = " FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber IN (SELECT s.CBNumber FROM chembook.dbo.SupplierProduct s WHERE s.CBSID=@CBSID)";
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF" + from + " ORDER BY p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*)" + from,
                "@CBSID", supplierId, "@Language", language, "@Skip", skip, "@Take", take);
        }

        public DataTable GetChemical(string cbNumber, string language)
        {
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.ProdEName, p.CAS, p.MF FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber=@CBNumber",
                "@CBNumber", cbNumber, "@Language", language).Tables[0];
        }

        /// <summary>
        /// 供应商索引下的供应商: 英文名以索引前缀开头
        /// </summary>
        public DataSet GetProductSuppliers(int indexId, int skip, int take)
        {
            const string from = " FROM chembook.dbo.ChemBookSupplier s JOIN chembook.dbo.CasIndex i ON i.IndexID=@IndexID AND i.Type='S' AND s.SupplierEName LIKE CONCAT(i.Prefix, '%')";
            return SqlQuery.Query("SELECT s.*" + from + " ORDER BY s.SupplierEName OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*)" + from,
                "@IndexID", indexId, "@Skip", skip, "@Take", take);
        }

        public DataTable GetSupplier(int supplierId)
        {
            return SqlQuery.Query("SELECT s.* FROM chembook.dbo.ChemBookSupplier s WHERE s.CBSID=@CBSID", "@CBSID", supplierId).Tables[0];
        }

        public string GetReWriteUrl(string id)
        {
            DataTable dt = SqlQuery.Query("SELECT Url FROM chembook.dbo.ReWriteUrl WHERE ID=@ID", "@ID", id).Tables[0];
            return dt.Rows.Count > 0 ? dt.Rows[0]["Url"].ToString() : null;
        }
    }
}
