/*
 * Reads chemical price quotes from the chembook database, either every quote for one CB number or
 * a single quote by id, and returns both as tables with the same columns.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.ChemicalPrice;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalPrice
{
    public class ChemicalQuoteRepository : IChemicalQuoteRepository
    {
        public DataTable GetChemicalQuotes(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Newest first by InputTime, with ID DESC breaking ties between quotes entered at the
            // same moment. A CB number with no quotes gives an empty table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT q.ID, q.CBNumber, q.ProdName, q.Purity, q.Price, q.Unit, q.SupplierName, q.Content, q.InputTime FROM chembook.dbo.ChemicalQuote q WHERE q.CBNumber = @CBNumber ORDER BY q.InputTime DESC, q.ID DESC"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetChemicalQuote(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns an empty table when no quote has this id.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT q.ID, q.CBNumber, q.ProdName, q.Purity, q.Price, q.Unit, q.SupplierName, q.Content, q.InputTime FROM chembook.dbo.ChemicalQuote q WHERE q.ID = @ID"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
