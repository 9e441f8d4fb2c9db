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
        /// 访问IP不在禁止列表中
        /// </summary>
        public bool VerifyIP(string ip)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM chembook.dbo.ForbiddenIP WHERE IP=@IP"))
            {
                db.AddInParameter(cmd, "@IP", DbType.String, ip ?? "");
                return db.ExecuteScalar(cmd).ToString() == "0";
            }
        }

        /// <summary>
        /// 关键词精确是CB号或CAS号的化学品：ChemicalId
        /// </summary>
        public DataTable GetPrecisionChemicalForSearch(string keyWord)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT CBNumber AS ChemicalId FROM chembook.dbo.ChemBookProduct WHERE CBNumber=@K OR CAS=@K ORDER BY CBNumber"))
            {
                db.AddInParameter(cmd, "@K", DbType.String, keyWord.Trim());
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 化学品资源统计：国内/国外供应商数、MSDS数、直销商品数、是否危险品
        /// </summary>
        public DataTable TotalChemicalResources(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(
                "SELECT (SELECT COUNT(*) FROM chembook.dbo.ChemBookSupplierProduct sp JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=sp.CBSID WHERE sp.CBNumber=@CB AND s.ProviceId<>1001) AS GNSPCount, " +
                "(SELECT COUNT(*) FROM chembook.dbo.ChemBookSupplierProduct sp JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=sp.CBSID WHERE sp.CBNumber=@CB AND s.ProviceId=1001) AS GWSPCount, " +
                "(SELECT COUNT(*) FROM chembook.dbo.ChemBookMSDS WHERE CBNumber=@CB) AS MSDSCount, " +
                "(SELECT COUNT(*) FROM chembook.dbo.BrandProductPackage WHERE CBNumber=@CB) AS ReagentMallCount, " +
                "(SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct WHERE CBNumber=@CB AND ISGovermentforbidProduct='1') AS IsInDangerCatalog"))
            {
                db.AddInParameter(cmd, "@CB", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
