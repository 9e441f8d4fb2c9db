/*
 * Data access for sale order payments, online payment orders, invoices, bank statements,
 * substitute payments and shared users. Each method creates the default Enterprise Library
 * database, builds one parameterized SQL command inside a using block, and returns the first
 * table, the whole DataSet or a mapped list. An online payment order is inserted with Status 1 and
 * a zero receipt amount, can be found again by GetWaitPayOnlinePaymentOrder only while Status is
 * still 1, and is overwritten by UpdateOnlinePaymentOrder; SetSaleOrdersPaid marks the sale orders
 * listed in an order number as paid. Paged queries return a page in table 0 and the unpaged count
 * in table 1, both built from one shared WHERE text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using System.Linq;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Transaction.FI;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Transaction.Repository
{
    public class PaymentInstructRepository : IPaymentInstructRepository
    {
        /// <summary>
        /// 待支付的销售订单及其付款信息：idType=1 按总订单号，否则按销售订单号
        /// </summary>
        public DataTable GetSaleOrdersToPay(long id, int idType)
        {
            // Each call creates its own Database and command with no shared transaction, so
            // separate calls such as UpdateOnlinePaymentOrder and SetSaleOrdersPaid commit
            // independently.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // LEFT JOIN keeps sale orders that have no payment row, with PayStatus and ReceivPrice
            // null. Example: idType 1 with id 100 returns every order whose ParentSaleOrderId is
            // 100; idType 2 with id 100 returns only order 100 itself.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.SaleOrderId, s.SaleCompanyId, s.InvoiceType, p.PayStatus, p.ReceivPrice FROM telvalio.dbo.PurchaseHelperSaleOrder s " +
                "LEFT JOIN telvalio.dbo.PurchaseHelperSaleOrderPayment p ON p.SaleOrderId=s.SaleOrderId " +
                "WHERE (@IdType=1 AND s.ParentSaleOrderId=@Id) OR (@IdType<>1 AND s.SaleOrderId=@Id) ORDER BY s.SaleOrderId"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int64, id);
                db.AddInParameter(cmd, "@IdType", DbType.Int32, idType);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetOnlinePaymentOrder(string onlinePaymentOrderId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns every column of the matching row; an unknown id yields an empty table rather
            // than an error.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT * FROM telvalio.dbo.OnlinePaymentOrder WHERE OnlinePaymentOrderId=@OnlinePaymentOrderId"))
            {
                db.AddInParameter(cmd, "@OnlinePaymentOrderId", DbType.String, onlinePaymentOrderId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetWaitPayOnlinePaymentOrder(string orderNumber, decimal totalAmount)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Both order number and total amount must match exactly and Status must still be 1,
            // the value AddOnlinePaymentOrder inserts. TOP 1 with InputTime DESC picks the newest:
            // two waiting rows for the same order and amount return the later one, while a row
            // whose amount differs by 0.01 never matches.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT TOP 1 * FROM telvalio.dbo.OnlinePaymentOrder WHERE OrderNumber=@OrderNumber AND TotalAmount=@TotalAmount AND Status=1 ORDER BY InputTime DESC"))
            {
                db.AddInParameter(cmd, "@OrderNumber", DbType.String, orderNumber);
                db.AddInParameter(cmd, "@TotalAmount", DbType.Decimal, totalAmount);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public void AddOnlinePaymentOrder(string onlinePaymentOrderId, string orderNumber, int idType, decimal totalAmount, decimal payAmount, int channel, string description)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // ReceiptAmount starts at 0, Status at 1 and InputTime at the server clock; these are
            // the values GetWaitPayOnlinePaymentOrder filters and sorts on.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.OnlinePaymentOrder (OnlinePaymentOrderId, OrderNumber, IdType, TotalAmount, PayAmount, ReceiptAmount, Status, OnlinePayChannelId, Description, InputTime) " +
                "VALUES (@OnlinePaymentOrderId, @OrderNumber, @IdType, @TotalAmount, @PayAmount, 0, 1, @OnlinePayChannelId, @Description, GETDATE())"))
            {
                db.AddInParameter(cmd, "@OnlinePaymentOrderId", DbType.String, onlinePaymentOrderId);
                db.AddInParameter(cmd, "@OrderNumber", DbType.String, orderNumber);
                db.AddInParameter(cmd, "@IdType", DbType.Int32, idType);
                db.AddInParameter(cmd, "@TotalAmount", DbType.Decimal, totalAmount);
                db.AddInParameter(cmd, "@PayAmount", DbType.Decimal, payAmount);
                db.AddInParameter(cmd, "@OnlinePayChannelId", DbType.Int32, channel);
                db.AddInParameter(cmd, "@Description", DbType.String, description);
                db.ExecuteNonQuery(cmd);
            }
        }

        public void UpdateOnlinePaymentOrder(string onlinePaymentOrderId, int status, int channel, string tradeNo, string sellerId, decimal receiptAmount)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Overwrites status, channel, trade number, seller and receipt amount and stamps
            // UpdateTime; an unknown id updates no row and raises nothing, since the affected
            // count is not checked.
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.OnlinePaymentOrder SET Status=@Status, OnlinePayChannelId=@OnlinePayChannelId, TradeNo=@TradeNo, SellerId=@SellerId, ReceiptAmount=@ReceiptAmount, UpdateTime=GETDATE() WHERE OnlinePaymentOrderId=@OnlinePaymentOrderId"))
            {
                db.AddInParameter(cmd, "@Status", DbType.Int32, status);
                db.AddInParameter(cmd, "@OnlinePayChannelId", DbType.Int32, channel);
                db.AddInParameter(cmd, "@TradeNo", DbType.String, tradeNo);
                db.AddInParameter(cmd, "@SellerId", DbType.String, sellerId);
                db.AddInParameter(cmd, "@ReceiptAmount", DbType.Decimal, receiptAmount);
                db.AddInParameter(cmd, "@OnlinePaymentOrderId", DbType.String, onlinePaymentOrderId);
                db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 支付订单所付的销售订单（|分隔）置为已付款
        /// </summary>
        public void SetSaleOrdersPaid(string orderNumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The order number lists sale order ids joined by '|'. Wrapping both sides in pipes
            // makes LIKE match whole ids only: for "12|345" the text "|12|345|" matches
            // SaleOrderId 12 and 345 but not 1, 34 or 1234. An order number without pipes matches
            // a single id.
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.PurchaseHelperSaleOrderPayment SET PayStatus=@PayStatus, PayTime=GETDATE() WHERE CONCAT('|', @OrderNumber, '|') LIKE CONCAT('%|', SaleOrderId, '|%')"))
            {
                // PayStatus is stored as text; this is the same paid value that the sale order
                // repository's listings and invoice totals filter on.
                db.AddInParameter(cmd, "@PayStatus", DbType.String, "已付款");
                db.AddInParameter(cmd, "@OrderNumber", DbType.String, orderNumber);
                db.ExecuteNonQuery(cmd);
            }
        }
        /// <summary>
        /// 按发票号（field=InvoiceNo）或会员（field=UserName）查发票
        /// </summary>
        public IList<ExceptionInvoice> GetInvoiceManager(string field, string value, PagerSetting pager)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Only 'InvoiceNo' and 'UserName' are recognised field values; any other field matches
            // no rows. InvoiceId breaks ties in the date ordering so pages stay stable, and unlike
            // GetExceptionInvoices no total is counted or passed to the pager.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT v.InvoiceId, v.InvoiceNo, v.InvoiceTitle, v.Amount, v.State, v.ExceptionReason, v.InvoiceDate FROM telvalio.dbo.PurchaseHelperInvoice v " +
                "WHERE (@Field='InvoiceNo' AND v.InvoiceNo=@Value) OR (@Field='UserName' AND v.UserName=@Value) ORDER BY v.InvoiceDate DESC, v.InvoiceId DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY"))
            {
                db.AddInParameter(cmd, "@Field", DbType.String, field);
                db.AddInParameter(cmd, "@Value", DbType.String, value);
                db.AddInParameter(cmd, "@Skip", DbType.Int32, pager.Skip);
                db.AddInParameter(cmd, "@Take", DbType.Int32, pager.PageSize);
                // Every row of the single result table is mapped through ToInvoice.
                return db.ExecuteDataSet(cmd).Tables[0].Rows.Cast<DataRow>().Select(ToInvoice).ToList();
            }
        }

        /// <summary>
        /// Convert calls throw when InvoiceId, Amount, State or InvoiceDate is DBNull, while
        /// ToString turns a null text column into an empty string.
        /// </summary>
        private static ExceptionInvoice ToInvoice(DataRow row)
        {
            return new ExceptionInvoice
            {
                Id = Convert.ToInt64(row["InvoiceId"]),
                InvoiceNo = row["InvoiceNo"].ToString(),
                InvoiceTitle = row["InvoiceTitle"].ToString(),
                Amount = Convert.ToDecimal(row["Amount"]),
                State = Convert.ToInt32(row["State"]),
                ExceptionReason = row["ExceptionReason"].ToString(),
                InvoiceDate = Convert.ToDateTime(row["InvoiceDate"])
            };
        }

        /// <summary>
        /// 会员的异常发票（日期为空不限）及总数
        /// </summary>
        public IList<ExceptionInvoice> GetExceptionInvoices(string userName, string dateBegin, string dateEnd, PagerSetting pager)
        {
            // The same FROM and WHERE text feeds both the page query and the COUNT, so the total
            // always uses the same filter as the page. Only State 1 rows are returned. An empty
            // date turns its bound off; DateEnd is exclusive, so an end given as a plain day keeps
            // only invoices before that day's midnight.
            string where = " FROM telvalio.dbo.PurchaseHelperInvoice v WHERE v.UserName=@UserName AND v.State=1 AND (@DateBegin='' OR v.InvoiceDate>=@DateBegin) AND (@DateEnd='' OR v.InvoiceDate<@DateEnd)";
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT v.InvoiceId, v.InvoiceNo, v.InvoiceTitle, v.Amount, v.State, v.ExceptionReason, v.InvoiceDate" + where +
                " ORDER BY v.InvoiceDate DESC, v.InvoiceId DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*)" + where))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                // Null dates become empty strings so the '' test in the WHERE text switches the
                // bound off instead of comparing with null.
                db.AddInParameter(cmd, "@DateBegin", DbType.String, dateBegin ?? "");
                db.AddInParameter(cmd, "@DateEnd", DbType.String, dateEnd ?? "");
                db.AddInParameter(cmd, "@Skip", DbType.Int32, pager.Skip);
                db.AddInParameter(cmd, "@Take", DbType.Int32, pager.PageSize);
                DataSet ds = db.ExecuteDataSet(cmd);
                // Table 1 holds the single COUNT row; the pager receives the total across all
                // matches, not just this page.
                pager.SetPages(Convert.ToInt32(ds.Tables[1].Rows[0][0]));
                return ds.Tables[0].Rows.Cast<DataRow>().Select(ToInvoice).ToList();
            }
        }

        /// <summary>
        /// 发票关联的订单明细（不含已取消关联的）
        /// </summary>
        public object GetAlreadyRelationSaleOrderDetails(long id)
        {
            return GetRelationSaleOrderDetails(id, false);
        }

        /// <summary>
        /// 发票关联过的全部订单明细（含已取消关联的）
        /// </summary>
        public object GetAlreadyAndCancelRelationSaleOrderDetails(long id)
        {
            return GetRelationSaleOrderDetails(id, true);
        }

        /// <summary>
        /// Joins relation rows to order items for one invoice. withCancel false keeps only links
        /// with IsCancel 0; true returns every link, and IsCancel is in the output so callers can
        /// tell them apart. The public wrappers return this DataTable typed as object.
        /// </summary>
        private static DataTable GetRelationSaleOrderDetails(long invoiceId, bool withCancel)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT i.SaleOrderId, i.PurchaseOrderItemID, i.ProductName, i.Cas, i.PayPrice, r.IsCancel FROM telvalio.dbo.PurchaseHelperInvoiceRelation r " +
                "JOIN telvalio.dbo.PurchaseOrderItem i ON i.PurchaseOrderItemID=r.PurchaseOrderItemID WHERE r.InvoiceId=@InvoiceId AND (@WithCancel=1 OR r.IsCancel=0) ORDER BY i.PurchaseOrderItemID"))
            {
                db.AddInParameter(cmd, "@InvoiceId", DbType.Int64, invoiceId);
                // The flag goes in as 1 or 0 because the SQL tests @WithCancel=1.
                db.AddInParameter(cmd, "@WithCancel", DbType.Int32, withCancel ? 1 : 0);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    
        /// <summary>
        /// 资金流水：searchType 0 全部，否则按收支类型；towhere 0 全部，否则按去向；日期为空不限；T0 一页流水，T1 总数
        /// </summary>
        public DataSet GetBankStatement(string userName, int searchType, string dateBegin, string dateEnd, decimal moneyBegin, decimal moneyEnd, int towhere, int skip, int take)
        {
            // searchType 0 and towhere 0 switch those filters off, but the amount range is always
            // applied and inclusive, so callers must pass a real range: moneyBegin 0 and moneyEnd
            // 0 return only zero-amount rows. Empty dates remove their bound and DateEnd is
            // exclusive; the same text is reused by the COUNT.
            string where = " FROM telvalio.dbo.PurchaseHelperBankStatement b WHERE b.UserName=@UserName AND (@SearchType=0 OR b.TradeType=@SearchType) AND (@ToWhere=0 OR b.ToWhere=@ToWhere) " +
                "AND b.Amount BETWEEN @MoneyBegin AND @MoneyEnd AND (@DateBegin='' OR b.TradeTime>=@DateBegin) AND (@DateEnd='' OR b.TradeTime<@DateEnd)";
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Table 0 is the page ordered by TradeTime descending with BankStatementID as
            // tie-breaker; table 1 has one row with the column Total.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT b.BankStatementID, b.TradeType, b.ToWhere, b.Amount, b.Balance, b.Summary, b.TradeTime" + where +
                " ORDER BY b.TradeTime DESC, b.BankStatementID DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*) AS Total" + where))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@SearchType", DbType.Int32, searchType);
                db.AddInParameter(cmd, "@ToWhere", DbType.Int32, towhere);
                db.AddInParameter(cmd, "@MoneyBegin", DbType.Decimal, moneyBegin);
                db.AddInParameter(cmd, "@MoneyEnd", DbType.Decimal, moneyEnd);
                db.AddInParameter(cmd, "@DateBegin", DbType.String, dateBegin ?? "");
                db.AddInParameter(cmd, "@DateEnd", DbType.String, dateEnd ?? "");
                // skip and take go straight into OFFSET and FETCH, which SQL Server rejects for a
                // negative skip or a take below 1.
                db.AddInParameter(cmd, "@Skip", DbType.Int32, skip);
                db.AddInParameter(cmd, "@Take", DbType.Int32, take);
                return db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// 他人代付的订单款：T0 一页记录，T1 总数
        /// </summary>
        public DataSet GetSubstitutePayment(string userName, int skip, int take)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The count repeats the UserName filter on its own, so table 1's Total covers every
            // record the paged query can reach.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.SubstitutePaymentID, s.PayUserName, s.SaleOrderId, s.Amount, s.PayTime FROM telvalio.dbo.PurchaseHelperSubstitutePayment s WHERE s.UserName=@UserName " +
                "ORDER BY s.PayTime DESC, s.SubstitutePaymentID DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*) AS Total FROM telvalio.dbo.PurchaseHelperSubstitutePayment WHERE UserName=@UserName"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Skip", DbType.Int32, skip);
                db.AddInParameter(cmd, "@Take", DbType.Int32, take);
                return db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// 共享账户的会员及其公司
        /// </summary>
        public DataSet GetShareUserInfo(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // LEFT JOIN keeps share users without a matching user record, returning their company,
            // email and mobile as null; rows follow ShareUserID order.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.ShareUserName, u.CompanyName_CN, u.Email, u.Mobile, s.InputTime FROM telvalio.dbo.PurchaseHelperShareUser s LEFT JOIN telvalio.dbo.TelvaLioUser u ON u.user_name=s.ShareUserName WHERE s.UserName=@UserName ORDER BY s.ShareUserID"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd);
            }
        }
    }
}
