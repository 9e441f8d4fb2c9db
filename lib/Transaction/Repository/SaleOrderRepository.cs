using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Transaction.Sales;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Transaction.Repository
{
    public class SaleOrderRepository : ISaleOrderRepository
    {
        public DataTable GetSaleOrder(long saleOrderId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT SaleOrderId, ParentSaleOrderId, SaleCompanyId, InvoiceType, User_Name FROM telvalio.dbo.PurchaseHelperSaleOrder WHERE SaleOrderId=@SaleOrderId"))
            {
                db.AddInParameter(cmd, "@SaleOrderId", DbType.Int64, saleOrderId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 销售订单（以-分隔的订单号）的付款信息
        /// </summary>
        public DataTable GetSaleOrderPayments(string saleOrderIds)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT SaleOrderId, PayStatus, ReceivPrice FROM telvalio.dbo.PurchaseHelperSaleOrderPayment WHERE CONCAT('-', @SaleOrderIds, '-') LIKE CONCAT('%-', SaleOrderId, '-%') ORDER BY SaleOrderId"))
            {
                db.AddInParameter(cmd, "@SaleOrderIds", DbType.String, saleOrderIds);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
