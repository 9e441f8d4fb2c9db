/*
 * Sale order queries for a buyer, keyed by user name: order lookup, payment status, item lists by
 * payment and delivery state, cancelling, receipt confirmation, invoice listings and totals, and
 * share users for an invoice. Each method creates the default Enterprise Library database and runs
 * one parameterized command. Payment state is the PayStatus text on the payment row, compared with
 * the unpaid and paid values. Orders moved to Status 1 by CancelSaleOrder drop out of every
 * listing that requires Status 0. Paged methods return a page in table 0 and a COUNT in table 1
 * built from the same WHERE text.
 */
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
            // An unknown id yields an empty table rather than an error.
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
            // Ids are joined by '-', not the '|' that SetSaleOrdersPaid uses. Wrapping both sides
            // in dashes matches whole ids only: "7-12" becomes "-7-12-", which matches SaleOrderId
            // 7 and 12 but not 1 or 2.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT SaleOrderId, PayStatus, ReceivPrice FROM telvalio.dbo.PurchaseHelperSaleOrderPayment WHERE CONCAT('-', @SaleOrderIds, '-') LIKE CONCAT('%-', SaleOrderId, '-%') ORDER BY SaleOrderId"))
            {
                db.AddInParameter(cmd, "@SaleOrderIds", DbType.String, saleOrderIds);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    
        /// <summary>
        /// 买家的销售订单明细：state 0 待付款，1 待发货（已付款未发完），2 已发货；T0 一页明细，T1 总数
        /// </summary>
        public DataSet GetItems(string userName, string cas, int state, int skip, int take)
        {
            // State 0 keeps items of unpaid orders; 1 keeps items of paid orders not fully
            // delivered (DeliveryStatus 0 or 1); 2 keeps items with any delivery, whatever the
            // payment. A paid item with DeliveryStatus 1 shows under both 1 and 2, and any other
            // state value matches nothing. The inner joins drop orders that have no payment row.
            string where = " FROM telvalio.dbo.PurchaseOrderItem i JOIN telvalio.dbo.PurchaseHelperSaleOrder s ON s.SaleOrderId=i.SaleOrderId " +
                "JOIN telvalio.dbo.PurchaseHelperSaleOrderPayment p ON p.SaleOrderId=s.SaleOrderId " +
                "WHERE s.User_Name=@UserName AND s.Status=0 AND (@Cas='' OR i.Cas=@Cas) AND ((@State=0 AND p.PayStatus='未付款') " +
                "OR (@State=1 AND p.PayStatus='已付款' AND i.DeliveryStatus<2) OR (@State=2 AND i.DeliveryStatus>0))";
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Sorting by ParentSaleOrderId descending keeps orders of one parent together, highest
            // parent first; aliases such as SaleOrderItemId, SalesCompanyId and
            // PayStatusDescription are the column names callers read.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ParentSaleOrderId, s.SaleOrderId, i.PurchaseOrderItemID AS SaleOrderItemId, i.ProductName, i.Price, i.PayPrice, " +
                "s.SaleCompanyId AS SalesCompanyId, p.PayStatus AS PayStatusDescription, i.InvoicesNo" + where +
                " ORDER BY s.ParentSaleOrderId DESC, s.SaleOrderId, i.PurchaseOrderItemID OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*)" + where))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                // A null cas becomes an empty string so the '' test turns the CAS filter off.
                db.AddInParameter(cmd, "@Cas", DbType.String, cas ?? "");
                db.AddInParameter(cmd, "@State", DbType.Int32, state);
                db.AddInParameter(cmd, "@Skip", DbType.Int32, skip);
                db.AddInParameter(cmd, "@Take", DbType.Int32, take);
                return db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// 取消该买家未付款的销售订单
        /// </summary>
        public void CancelSaleOrder(long saleOrderId, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Changes only the buyer's own order and only while its payment row is unpaid; a paid
            // order, another user's order or an unknown id updates nothing and raises nothing.
            // Status 1 removes the order from every Status 0 query in this class.
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.PurchaseHelperSaleOrder SET Status=1 WHERE SaleOrderId=@SaleOrderId AND User_Name=@UserName AND SaleOrderId IN (SELECT p.SaleOrderId FROM telvalio.dbo.PurchaseHelperSaleOrderPayment p WHERE p.PayStatus=@PayStatus)"))
            {
                db.AddInParameter(cmd, "@SaleOrderId", DbType.Int64, saleOrderId);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@PayStatus", DbType.String, "未付款");
                db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 明细是否属于该买家的销售订单
        /// </summary>
        public bool IsItemOfUser(long itemId, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // True when the item belongs to any order of that user; order status and payment are
            // not checked.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.PurchaseOrderItem i JOIN telvalio.dbo.PurchaseHelperSaleOrder s ON s.SaleOrderId=i.SaleOrderId WHERE i.PurchaseOrderItemID=@ItemId AND s.User_Name=@UserName"))
            {
                db.AddInParameter(cmd, "@ItemId", DbType.Int64, itemId);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return System.Convert.ToInt32(db.ExecuteScalar(cmd)) > 0;
            }
        }

        /// <summary>
        /// 买家确认收到已发货的明细
        /// </summary>
        public void ReceiveGoods(long itemId, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Receipt is recorded only for an item with at least one delivery (DeliveryStatus
            // above 0) on one of the user's orders; otherwise nothing changes and no error is
            // raised. Payment state is not checked.
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.PurchaseOrderItem SET ReceiveStatus=1 WHERE PurchaseOrderItemID=@ItemId AND DeliveryStatus>0 AND SaleOrderId IN (SELECT s.SaleOrderId FROM telvalio.dbo.PurchaseHelperSaleOrder s WHERE s.User_Name=@UserName)"))
            {
                db.AddInParameter(cmd, "@ItemId", DbType.Int64, itemId);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 开票用的订单明细：state 0 可开票（已付款、未申请），1 按开票状态，2 已开票；T0 一页明细，T1 总数
        /// </summary>
        public DataSet GetBillItems(string userName, string cas, string dateBegin, string dateEnd, int state, string billState, int skip, int take)
        {
            // Every state requires a paid, uncancelled order. State 0 keeps items with neither
            // BillState nor InvoicesNo; 1 keeps items whose BillState equals billState, where a
            // null billState becomes '' and matches only an empty BillState; 2 keeps items with an
            // invoice number. Other values match nothing. Dates filter the order's InputTime, with
            // the end exclusive.
            string where = " FROM telvalio.dbo.PurchaseOrderItem i JOIN telvalio.dbo.PurchaseHelperSaleOrder s ON s.SaleOrderId=i.SaleOrderId " +
                "JOIN telvalio.dbo.PurchaseHelperSaleOrderPayment p ON p.SaleOrderId=s.SaleOrderId " +
                "WHERE s.User_Name=@UserName AND s.Status=0 AND p.PayStatus='已付款' AND (@Cas='' OR i.Cas=@Cas) AND (@DateBegin='' OR s.InputTime>=@DateBegin) AND (@DateEnd='' OR s.InputTime<@DateEnd) " +
                "AND ((@State=0 AND i.BillState IS NULL AND i.InvoicesNo IS NULL) OR (@State=1 AND i.BillState=@BillState) OR (@State=2 AND i.InvoicesNo IS NOT NULL))";
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ParentSaleOrderId, s.SaleOrderId, i.PurchaseOrderItemID AS SaleOrderItemId, i.ProductName, i.Price, i.PayPrice, " +
                "s.SaleCompanyId AS SalesCompanyId, p.PayStatus AS PayStatusDescription, i.InvoicesNo" + where +
                " ORDER BY s.ParentSaleOrderId DESC, s.SaleOrderId, i.PurchaseOrderItemID OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*)" + where))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Cas", DbType.String, cas ?? "");
                db.AddInParameter(cmd, "@DateBegin", DbType.String, dateBegin ?? "");
                db.AddInParameter(cmd, "@DateEnd", DbType.String, dateEnd ?? "");
                db.AddInParameter(cmd, "@State", DbType.Int32, state);
                db.AddInParameter(cmd, "@BillState", DbType.String, billState ?? "");
                db.AddInParameter(cmd, "@Skip", DbType.Int32, skip);
                db.AddInParameter(cmd, "@Take", DbType.Int32, take);
                return db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// 开票统计：可开票、开票中、已开票的金额
        /// </summary>
        public DataTable GetInvoceStatistics(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // There is no GROUP BY, so exactly one row comes back. The three sums cover the same
            // paid, uncancelled items: PayPrice with no bill state or invoice number, with
            // BillState '0', and with an invoice number. COALESCE returns 0 instead of null when
            // nothing matches, and an item with BillState '0' and an invoice number counts in both
            // of the last two sums.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COALESCE(SUM(CASE WHEN i.BillState IS NULL AND i.InvoicesNo IS NULL THEN i.PayPrice ELSE 0 END), 0) AS CanBillAmount, " +
                "COALESCE(SUM(CASE WHEN i.BillState='0' THEN i.PayPrice ELSE 0 END), 0) AS BillingAmount, COALESCE(SUM(CASE WHEN i.InvoicesNo IS NOT NULL THEN i.PayPrice ELSE 0 END), 0) AS BilledAmount " +
                "FROM telvalio.dbo.PurchaseOrderItem i JOIN telvalio.dbo.PurchaseHelperSaleOrder s ON s.SaleOrderId=i.SaleOrderId JOIN telvalio.dbo.PurchaseHelperSaleOrderPayment p ON p.SaleOrderId=s.SaleOrderId " +
                "WHERE s.User_Name=@UserName AND s.Status=0 AND p.PayStatus='已付款'"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 发票所属会员共享给的会员
        /// </summary>
        public DataTable GetInvoiceShareUser(string userName, string invoiceNo)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Rows come back only when the invoice belongs to userName; DISTINCT removes repeats
            // when that user has several invoice rows with the same number. LEFT JOIN leaves
            // company and email null for a share user with no user record.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT DISTINCT s.ShareUserName, u.CompanyName_CN, u.Email FROM telvalio.dbo.PurchaseHelperInvoice v JOIN telvalio.dbo.PurchaseHelperShareUser s ON s.UserName=v.UserName " +
                "LEFT JOIN telvalio.dbo.TelvaLioUser u ON u.user_name=s.ShareUserName WHERE v.InvoiceNo=@InvoiceNo AND v.UserName=@UserName ORDER BY s.ShareUserName"))
            {
                db.AddInParameter(cmd, "@InvoiceNo", DbType.String, invoiceNo);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
