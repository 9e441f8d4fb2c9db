using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalRepository : IChemicalRepository
    {
        /// <summary>
        /// 供应商免费发布的产品（ChemicalSupply），地区为供应商所在省份
        /// </summary>
        private const string FreeProductSql = "SELECT c.Id, c.CBNumber, c.ProductName, c.Cas, c.CBSID, COALESCE(NULLIF(s.SupplierCName, ''), s.SupplierEName) AS SupplierName, p.province AS Area, c.InputTime FROM chembook.dbo.ChemicalSupply c JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = c.CBSID LEFT JOIN telvalio.dbo.Province p ON p.provId = s.ProviceId";

        private static DataSet Query(string sql, params object[] nameTypeValues)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                for (int i = 0; i < nameTypeValues.Length; i += 3)
                {
                    db.AddInParameter(cmd, (string)nameTypeValues[i], (DbType)nameTypeValues[i + 1], nameTypeValues[i + 2]);
                }
                return db.ExecuteDataSet(cmd);
            }
        }

        private static object Scalar(string sql, params object[] nameTypeValues)
        {
            DataTable dt = Query(sql, nameTypeValues).Tables[0];
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }

        public DataTable GetChemical(string cbnumber)
        {
            return Query("SELECT CBNumber, ProdCName, ProdEName, ProdJPName, CAS, MF, dangerProductNum, ISGovermentforbidProduct FROM chembook.dbo.ChemBookProduct WHERE CBNumber = @CBNumber", "@CBNumber", DbType.String, cbnumber).Tables[0];
        }

        /// <summary>
        /// 带图片的供应商产品，及其包装价格
        /// </summary>
        public DataSet GetImageProduct(string cbnumber)
        {
            return Query("SELECT p.ProductId, p.CBSID, s.SupplierEName, p.ProdEName, p.CAS, p.Purity, p.ImgUrl FROM chembook.dbo.SupplierProduct p JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = p.CBSID WHERE p.CBNumber = @CBNumber ORDER BY p.ProductId; "
                + "SELECT k.ProductId, k.Package, k.Price, k.Currency FROM chembook.dbo.SupplierProductPackage k JOIN chembook.dbo.SupplierProduct p ON p.ProductId = k.ProductId WHERE p.CBNumber = @CBNumber ORDER BY k.ProductId, k.Price", "@CBNumber", DbType.String, cbnumber);
        }

        public object GetProductDescription(string cbnumber, string language)
        {
            return Scalar("SELECT Intro FROM chembook.dbo.ChemBookProductIntro WHERE CBNumber = @CBNumber AND Language = @Language", "@CBNumber", DbType.String, cbnumber, "@Language", DbType.String, language);
        }

        public DataTable GetSynonyms(string cbnumber, string language)
        {
            return Query("SELECT Synonym FROM chembook.dbo.ChemBookProductSynonym WHERE CBNumber = @CBNumber AND Language = @Language ORDER BY SynonymID", "@CBNumber", DbType.String, cbnumber, "@Language", DbType.String, language).Tables[0];
        }

        public object GetIPType(long ip)
        {
            return Scalar("SELECT TOP 1 Type FROM chembook.dbo.IPType WHERE @IP BETWEEN StartIP AND EndIP", "@IP", DbType.Int64, ip);
        }

        public object GetCompanyAuthenticationID(string userName)
        {
            return Scalar("SELECT CompanyAuthenticationID FROM chembook.dbo.CompanyAuthentication WHERE UserName = @UserName", "@UserName", DbType.String, userName);
        }

        /// <summary>
        /// 供应商的产品目录（一页）及总数
        /// </summary>
        public DataSet GetChemicalsOfSupplier(int cbsid, int skip, int take)
        {
            return Query("SELECT c.CBNumber, c.ProdCName, c.ProdEName, c.ProdJPName, c.CAS, c.MF FROM chembook.dbo.ChemBookSupplierProduct sp JOIN chembook.dbo.ChemBookProduct c ON c.CBNumber = sp.CBNumber WHERE sp.CBSID = @CBSID ORDER BY c.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; "
                + "SELECT COUNT(*) AS Total FROM chembook.dbo.ChemBookSupplierProduct sp JOIN chembook.dbo.ChemBookProduct c ON c.CBNumber = sp.CBNumber WHERE sp.CBSID = @CBSID", "@CBSID", DbType.Int32, cbsid, "@Skip", DbType.Int32, skip, "@Take", DbType.Int32, take);
        }

        /// <summary>
        /// 某产品在各省份的免费产品数
        /// </summary>
        public DataTable GetAreaFreeProductCount(string cbnumber)
        {
            return Query("SELECT p.provId AS ProvId, p.province AS PCName, p.province_EN AS PEName, COUNT(*) AS PCount FROM chembook.dbo.ChemicalSupply c JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = c.CBSID JOIN telvalio.dbo.Province p ON p.provId = s.ProviceId WHERE c.CBNumber = @CBNumber GROUP BY p.provId, p.province, p.province_EN ORDER BY p.provId", "@CBNumber", DbType.String, cbnumber).Tables[0];
        }

        /// <summary>
        /// 某产品的免费产品（一页）及总数；areaId 0 为全部地区
        /// </summary>
        public DataSet GetFreeProduct(string cbnumber, int skip, int take, int areaId)
        {
            const string where = " WHERE c.CBNumber = @CBNumber AND (@AreaId = 0 OR s.ProviceId = @AreaId)";
            return Query(FreeProductSql + where + " ORDER BY c.InputTime DESC, c.Id DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; "
                + "SELECT COUNT(*) AS Total FROM chembook.dbo.ChemicalSupply c JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = c.CBSID" + where,
                "@CBNumber", DbType.String, cbnumber, "@AreaId", DbType.Int32, areaId, "@Skip", DbType.Int32, skip, "@Take", DbType.Int32, take);
        }

        public DataTable GetRelatedProduct(string cbnumber)
        {
            return Query("SELECT c.CBNumber, c.ProdCName, c.ProdEName, c.ProdJPName, c.CAS, c.MF FROM chembook.dbo.ChemBookProductRelate r JOIN chembook.dbo.ChemBookProduct c ON c.CBNumber = r.RelateCBNumber WHERE r.CBNumber = @CBNumber AND r.SymbolType = 'C' ORDER BY r.RelateID", "@CBNumber", DbType.String, cbnumber).Tables[0];
        }

        /// <summary>
        /// 该产品最新发布的10条免费产品
        /// </summary>
        public DataTable GetSupplierLatestrelease(string cbnumber)
        {
            return Query(FreeProductSql + " WHERE c.CBNumber = @CBNumber ORDER BY c.InputTime DESC, c.Id DESC OFFSET 0 ROWS FETCH NEXT 10 ROWS ONLY", "@CBNumber", DbType.String, cbnumber).Tables[0];
        }

        public DataTable GetCompanyInformation(int cbsid)
        {
            return Query("SELECT CBSID, SupplierCName, SupplierEName, Tel, Fax, Email, URL, Summary FROM chembook.dbo.ChemBookSupplier WHERE CBSID = @CBSID", "@CBSID", DbType.Int32, cbsid).Tables[0];
        }

        public DataTable GetEnterprisePhysicalExamination(int cbsid)
        {
            return Query("SELECT RegisteredCapital, LicenseState, Score, CheckTime FROM chembook.dbo.EnterprisePhysicalExamination WHERE CBSID = @CBSID", "@CBSID", DbType.Int32, cbsid).Tables[0];
        }

        public DataSet GetFreeProductBySupplyNumber(int cbsid, int skip, int take)
        {
            return Query(FreeProductSql + " WHERE c.CBSID = @CBSID ORDER BY c.InputTime DESC, c.Id DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; "
                + "SELECT COUNT(*) AS Total FROM chembook.dbo.ChemicalSupply c WHERE c.CBSID = @CBSID", "@CBSID", DbType.Int32, cbsid, "@Skip", DbType.Int32, skip, "@Take", DbType.Int32, take);
        }
    }
}
