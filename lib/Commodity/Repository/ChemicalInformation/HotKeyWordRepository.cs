/*
 * Returns the hot search keywords stored for one language, in display order, as a single-column
 * table.
 */
using System.Data.Common;
using System.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class HotKeyWordRepository : IHotKeyWordRepository
    {
        public DataTable GetHotKeyWords(string language)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Rows with equal Sort fall back to HotKeyWordID order, so the list order stays stable
            // between calls; an unknown language gives an empty table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT KeyWord FROM chembook.dbo.HotKeyWord WHERE Language=@Language ORDER BY Sort, HotKeyWordID"))
            {
                db.AddInParameter(cmd, "@Language", DbType.String, language);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
