using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.EnterPrise.BasicInformation;
using Com.ZenmeTro.Infrastructure.Repository;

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

        /// <summary>
        /// 供应某产品的供应商(限省份)
        /// </summary>
        public DataTable GetSuppliers(string cbNumber, int proviceId)
        {
            return SqlQuery.Query("SELECT s.* FROM chembook.dbo.ChemBookSupplier s WHERE s.ProviceID=@ProviceID AND s.CBSID IN (SELECT p.CBSID FROM chembook.dbo.SupplierProduct p WHERE p.CBNumber=@CBNumber) ORDER BY s.CBSID",
                "@ProviceID", proviceId, "@CBNumber", cbNumber).Tables[0];
        }

        public DataTable GetSupplier(int supplierId)
        {
            return SqlQuery.Query("SELECT s.* FROM chembook.dbo.ChemBookSupplier s WHERE s.CBSID=@CBSID", "@CBSID", supplierId).Tables[0];
        }
    }
}
