using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;

namespace Com.ZenmeTro.Commodity.ChemicalInformation.Repository
{
    public class ChemialCatalogRepository : IChemialCatalogRepository
    {
        public DataTable GetChemicalCatalogByCBNumber(string cbnumber, string type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT p.MCID, p.MCName FROM chembook.dbo.ChemBookProductMainClassUnicode c JOIN chembook.dbo.ChemBookProductMainClassUnicode p ON p.MCID = c.ParentMCID WHERE c.Compare_TEXT = @CBNumber AND c.Type = @Type ORDER BY p.Sort, p.MCID"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@Type", DbType.String, type);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
