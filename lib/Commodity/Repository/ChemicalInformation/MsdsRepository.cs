using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;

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

        public DataTable GetGHSPHCode(string cbnumber, string codeType)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT g.Code, g.Statement FROM chembook.dbo.ChemBookProductGHSPHCode g WHERE g.CBNumber = @CBNumber AND g.CodeType = @CodeType ORDER BY g.Code"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@CodeType", DbType.String, codeType);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
