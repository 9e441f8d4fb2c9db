using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.Chemicals;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalSupplyRepository : IChemicalSupplyRepository
    {
        public DataSet GetChemicalsForSupply(int start, int pageSize)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.ProdName, s.Cas, s.SupplierId, s.SupplierName, s.Purity, s.Package, s.Price, s.Content, s.InputTime FROM chembook.dbo.ChemicalSupply s ORDER BY s.InputTime DESC, s.ID DESC OFFSET @Start ROWS FETCH NEXT @PageSize ROWS ONLY; SELECT COUNT(*) AS Total FROM chembook.dbo.ChemicalSupply"))
            {
                db.AddInParameter(cmd, "@Start", DbType.Int32, start);
                db.AddInParameter(cmd, "@PageSize", DbType.Int32, pageSize);
                return db.ExecuteDataSet(cmd);
            }
        }

        public DataTable GetChemicalSupply(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.ProdName, s.Cas, s.SupplierId, s.SupplierName, s.Purity, s.Package, s.Price, s.Content, s.InputTime FROM chembook.dbo.ChemicalSupply s WHERE s.ID = @ID"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetRelatedChemicalsForSupply(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.ProdName, s.Cas, s.SupplierId, s.SupplierName, s.Purity, s.Package, s.Price, s.Content, s.InputTime FROM chembook.dbo.ChemicalSupply s JOIN chembook.dbo.ChemicalSupply o ON o.CBNumber = s.CBNumber WHERE o.ID = @ID AND s.ID <> @ID ORDER BY s.InputTime DESC, s.ID DESC"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetChemicalsSupplysForSupplier(int supplierId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ID, s.CBNumber, s.ProdName, s.Cas, s.SupplierId, s.SupplierName, s.Purity, s.Package, s.Price, s.Content, s.InputTime FROM chembook.dbo.ChemicalSupply s WHERE s.SupplierId = @SupplierId ORDER BY s.InputTime DESC, s.ID DESC"))
            {
                db.AddInParameter(cmd, "@SupplierId", DbType.Int32, supplierId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
