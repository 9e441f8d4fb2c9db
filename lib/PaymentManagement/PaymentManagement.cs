/*
 * Creates an online payment order for the sale orders behind a pay order and returns the order ID
 * it generated.
 */
using System;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Transaction.Repository;

namespace Com.ZenmeTro.PaymentManagement
{
    /// <summary>
    /// 支付订单管理
    /// </summary>
    public class PaymentManagement
    {
        /// <summary>
        /// 生成支付订单（对私支付等）：idType=1 时 payOrderId 为总订单号
        /// </summary>
        public string MakeOnlinePaymentOrder(string payOrderId, string idType, string amount, string payAmount, string channel, string desc, string remark)
        {
            PaymentInstructRepository repository = new PaymentInstructRepository();
            int type = Convert.ToInt32(idType);
            // Joins each SaleOrderId returned for the pay order with '|', so 101 and 102 give
            // "101|102". No rows give an empty string.
            string orderNumber = string.Join("|", repository.GetSaleOrdersToPay(Convert.ToInt64(payOrderId), type).Rows.Cast<DataRow>().Select(r => r["SaleOrderId"].ToString()));
            // The ID is 17 timestamp digits down to milliseconds plus a random number from 100 to
            // 999, 20 characters in all.
            string onlinePaymentOrderId = DateTime.Now.ToString("yyyyMMddHHmmssfff") + new Random().Next(100, 1000);
            // Amounts and channel are parsed from strings, and Convert throws on a bad format.
            // desc and remark are joined with no separator.
            repository.AddOnlinePaymentOrder(onlinePaymentOrderId, orderNumber, type, Convert.ToDecimal(amount), Convert.ToDecimal(payAmount), Convert.ToInt32(channel), desc + remark);
            return onlinePaymentOrderId;
        }
    }
}
