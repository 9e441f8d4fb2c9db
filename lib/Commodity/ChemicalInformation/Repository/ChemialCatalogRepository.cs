using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation.Repository
{
    public class ChemialCatalogRepository : IChemialCatalogRepository
    {
        /// <summary>
        /// 中文目录(Type F)中收录该产品的分类
        /// </summary>
        public DataTable GetChemicalCatalogCN(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT p.MCID, p.MCName FROM chembook.dbo.ChemBookProductMainClassUnicode c JOIN chembook.dbo.ChemBookProductMainClassUnicode p ON p.MCID = c.ParentMCID WHERE c.Compare_TEXT = @CBNumber AND c.Type = 'F' ORDER BY p.Sort, p.MCID"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
