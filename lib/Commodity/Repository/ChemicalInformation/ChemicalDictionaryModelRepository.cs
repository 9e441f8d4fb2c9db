/*
 * Reads chembook.dbo.ChemicalDictionary through Enterprise Library with parameterized SQL,
 * creating the default configured database on each call. One method returns an entry by ID and the
 * other returns the entries sharing its Category.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class ChemicalDictionaryModelRepository : IChemicalDictionaryModelRepository
    {
        public DataTable GetChemicalDictionary(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns an empty table when no entry has this ID.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT d.ID, d.Name, d.EnglishName, d.CAS, d.Category, d.Content FROM chembook.dbo.ChemicalDictionary d WHERE d.ID = @ID"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetChemicalDictionarys(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The self-join finds the entry o with @ID and returns every other entry in o's
            // Category, ordered by ID. An unknown id, an entry alone in its category or a NULL
            // Category gives an empty table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT d.ID, d.Name, d.EnglishName, d.CAS, d.Category, d.Content FROM chembook.dbo.ChemicalDictionary d JOIN chembook.dbo.ChemicalDictionary o ON o.Category = d.Category WHERE o.ID = @ID AND d.ID <> @ID ORDER BY d.ID"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
