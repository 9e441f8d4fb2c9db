using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.EnterPrise.BasicInformation;

namespace Com.ZenmeTro.EnterPrise.Repository
{
    public class SupplierModelRepository : ISupplierModelRepository
    {
        public string GetSupplierUrlForPriceReagent(string id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.SupplierUrl FROM chembook.dbo.SupplierChemicalPrice s WHERE s.ID = @ID"))
            {
                db.AddInParameter(cmd, "@ID", DbType.String, id);
                return Com.ZenmeTro.Utils.Utils.GetString(db.ExecuteScalar(cmd));
            }
        }
    }
}
