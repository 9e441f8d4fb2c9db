using System.Data;
using Com.ZenmeTro.EnterPrise.BasicInformation;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.EnterPrise.Repository
{
    public class SupplierModelRepository : ISupplierModelRepository
    {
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
