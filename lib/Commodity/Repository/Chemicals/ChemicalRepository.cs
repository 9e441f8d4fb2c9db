using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.Chemicals;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalRepository : IChemicalRepository
    {
        public DataTable GetChemical(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT p.CBNumber, p.ProdName, p.ProdEName, p.CAS, p.MF FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber = @CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetChemicals(string cbnumber, string symbolType)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT p.CBNumber, p.ProdName, p.ProdEName, p.CAS FROM chembook.dbo.ChemBookProductRelate r JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber = r.RelateCBNumber WHERE r.CBNumber = @CBNumber AND r.SymbolType = @SymbolType ORDER BY r.Sort, p.CBNumber"))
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
    }
}
