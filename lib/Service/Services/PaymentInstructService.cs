/*
 * Validates and records online payments for sale orders. ExecOnlinePayValidate checks the orders
 * found for an id and id type against the amount to be paid; BuildPayOrder then finds or creates a
 * payment order keyed by the joined sale order ids and that amount; UpdateOnlinePaymentOrder
 * writes the payment result and, once paid, marks the sale orders paid. The remaining methods pass
 * bank statement, substitute payment, share user and exception invoice queries through to the
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Infrastructure.Domain.Purchase;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Transaction.FI;
using InvoiceTypeEnum = Com.ZenmeTro.Service.ViewModels.Enum.InvoiceTypeEnum;

namespace Com.ZenmeTro.Service.Services
{
    public class PaymentInstructService : IPaymentInstructService
    {
        private readonly IPaymentInstructRepository _paymentInstructRepository;

        public PaymentInstructService(IPaymentInstructRepository paymentInstructRepository)
        {
            this._paymentInstructRepository = paymentInstructRepository;
        }

        /// <summary>
        /// 在线支付校验（同 OnlinePayController.PayOrderValidate）：返回空则通过，payAmount为应付总额，companyName为销售公司
        /// </summary>
        public string ExecOnlinePayValidate(long id, int idType, decimal amount, out decimal payAmount, out string companyName)
        {
            DataRow[] rows = this._paymentInstructRepository.GetSaleOrdersToPay(id, idType).Rows.Cast<DataRow>().ToArray();
            // The total and company are set before any check so both out values are filled even
            // when validation fails; rows with a null ReceivPrice add nothing, so prices 100 and
            // 50.5 plus one null give 150.5.
            payAmount = rows.Where(r => r["ReceivPrice"] != DBNull.Value).Sum(r => Convert.ToDecimal(r["ReceivPrice"]));
            companyName = rows.Length > 0 ? Utils.Utils.GetString(rows[0], "SaleCompanyId") : "";
            // The checks run in this order and the first failure's message is returned; an empty
            // string means every check passed.
            if (rows.Length == 0)
            {
                return "订单未找到";
            }
            // Upper-casing makes the company id match case-insensitively.
            if (rows.Any(r => Utils.Utils.GetString(r, "SaleCompanyId").ToUpper() == "KUKE"))
            {
                return "示例公司暂不支持在线支付";
            }
            if (rows.Any(r => Convert.ToInt32(r["InvoiceType"]).ConvertToInvoiceTypeEnum() == InvoiceTypeEnum.BDK))
            {
                return "不通过采购帮开票订单暂不支持在线支付";
            }
            // Running this before the status comparison below gives a missing payment record its
            // own message.
            if (rows.Any(r => r["PayStatus"] == DBNull.Value))
            {
                return "订单付款信息未找到";
            }
            if (rows.Any(r => Utils.Utils.GetString(r, "PayStatus") != "未付款"))
            {
                return "订单状态错误";
            }
            // Exact decimal equality: an amount off by 0.01 fails.
            if (payAmount != amount)
            {
                return "支付金额错误";
            }
            return "";
        }

        /// <summary>
        /// 建立支付订单：已有同订单同金额的待支付订单时沿用，否则新建（Status=1）
        /// </summary>
        public string BuildPayOrder(long id, int idType, decimal payAmount, out string payOrderId)
        {
            payOrderId = "";
            DataTable orders = this._paymentInstructRepository.GetSaleOrdersToPay(id, idType);
            if (orders.Rows.Count == 0)
            {
                return "订单未找到";
            }
            // Sale order ids are joined with "|", so orders 101 and 102 give "101|102"; this
            // string plus the amount identify a payment order.
            string orderNumber = string.Join("|", orders.Rows.Cast<DataRow>().Select(r => r["SaleOrderId"].ToString()));
            DataTable waitPay = this._paymentInstructRepository.GetWaitPayOnlinePaymentOrder(orderNumber, payAmount);
            // When a waiting payment order with the same order string and amount exists its id is
            // reused, so repeated requests do not create a second one.
            if (waitPay.Rows.Count > 0)
            {
                payOrderId = waitPay.Rows[0]["OnlinePaymentOrderId"].ToString();
                return "";
            }
            // The id is the local time to the millisecond (17 digits) followed by a random number
            // from 100 to 999, giving 20 characters.
            payOrderId = DateTime.Now.ToString("yyyyMMddHHmmssfff") + new Random().Next(100, 1000);
            this._paymentInstructRepository.AddOnlinePaymentOrder(payOrderId, orderNumber, idType, payAmount, payAmount, 0, "货款");
            return "";
        }

        public OnlinePaymentOrderViewModel GetOnlinePayOrder(string onlinePaymentOrderId)
        {
            DataTable dt = this._paymentInstructRepository.GetOnlinePaymentOrder(onlinePaymentOrderId);
            // An unknown id returns null.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            return new OnlinePaymentOrderViewModel
            {
                OnlinePaymentOrderId = row["OnlinePaymentOrderId"].ToString(),
                OrderNumber = Utils.Utils.GetString(row, "OrderNumber"),
                Status = Convert.ToInt32(row["Status"]),
                TotalAmount = Convert.ToDecimal(row["TotalAmount"]),
                PayAmount = Convert.ToDecimal(row["PayAmount"]),
                ReceiptAmount = Convert.ToDecimal(row["ReceiptAmount"]),
                OnlinePayChannelId = Convert.ToInt32(row["OnlinePayChannelId"]),
                TradeNo = Utils.Utils.GetString(row, "TradeNo"),
                SellerId = Utils.Utils.GetString(row, "SellerId")
            };
        }

        /// <summary>
        /// 更新支付订单；置为已支付时其销售订单随之置为已付款
        /// </summary>
        public void UpdateOnlinePaymentOrder(OnlinePaymentOrderViewModel paymentOrder)
        {
            this._paymentInstructRepository.UpdateOnlinePaymentOrder(paymentOrder.OnlinePaymentOrderId, paymentOrder.Status, paymentOrder.OnlinePayChannelId, paymentOrder.TradeNo, paymentOrder.SellerId, paymentOrder.ReceiptAmount);
            // Only the Paid status also marks the sale orders, using the order number string the
            // payment order holds.
            if (paymentOrder.Status == (int)OnlinePaymentOrderStatus.Paid)
            {
                this._paymentInstructRepository.SetSaleOrdersPaid(paymentOrder.OrderNumber);
            }
        }
        public DataSet GetBankStatement(string userName, int searchType, string dateBegin, string dateEnd, string moneyBegin, string moneyEnd, string towhere, PagerSetting pager)
        {
            // Convert.ToDecimal and Convert.ToInt32 turn a null string into 0 but throw
            // FormatException on empty or non-numeric text, so the amount range and towhere must
            // be numbers or null.
            DataSet ds = this._paymentInstructRepository.GetBankStatement(userName, searchType, dateBegin, dateEnd, Convert.ToDecimal(moneyBegin), Convert.ToDecimal(moneyEnd), Convert.ToInt32(towhere), pager.Skip, pager.PageSize);
            // Table 1 holds the total row count, handed to pager.SetPages; the whole DataSet,
            // count table included, is returned.
            pager.SetPages(Convert.ToInt32(ds.Tables[1].Rows[0][0]));
            return ds;
        }
        public DataSet GetSubstitutePayment(string userName, PagerSetting pager)
        {
            DataSet ds = this._paymentInstructRepository.GetSubstitutePayment(userName, pager.Skip, pager.PageSize);
            pager.SetPages(Convert.ToInt32(ds.Tables[1].Rows[0][0]));
            return ds;
        }
        public DataSet GetShareUserInfo(string userName)
        {
            return this._paymentInstructRepository.GetShareUserInfo(userName);
        }
        public IList<ExceptionInvoiceViewModel> GetExceptionInvoiceByUserName(string userName, string dateBegin, string dateEnd, PagerSetting pager)
        {
            // The repository receives the pager itself, and each invoice date is formatted as
            // yyyy-MM-dd text.
            return this._paymentInstructRepository.GetExceptionInvoices(userName, dateBegin, dateEnd, pager).Select(o => new ExceptionInvoiceViewModel
            {
                Id = o.Id,
                InvoiceNo = o.InvoiceNo,
                InvoiceTitle = o.InvoiceTitle,
                Amount = o.Amount,
                ExceptionReason = o.ExceptionReason,
                InvoiceDate = o.InvoiceDate.ToString("yyyy-MM-dd")
            }).ToList();
        }
    }
}
