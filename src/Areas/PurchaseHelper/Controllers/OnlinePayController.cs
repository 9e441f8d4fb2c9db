/*
 * Runs mobile checkout for purchase orders through WeChat Pay (JSAPI inside WeChat, H5 elsewhere),
 * Alipay wap pay and a private-payment page. Each gateway entry point has the payment-instruction
 * service validate the sale order and build a local online payment order before the gateway is
 * asked to create the trade. The H5 paths choose a merchant setup by the uppercased company name
 * NJKK or LNKK, while the JSAPI path always uses the WxPayAPI_LNKK library. Before reusing a
 * pending order, the WeChat paths query the gateway and, if it is still unpaid, close it there,
 * cancel it locally and build a fresh one. Return handlers mark the local order paid only after a
 * gateway check, and PayCompleteTransfer then redirects by the sale order's payment rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Infrastructure.Domain.Purchase;
using Com.ZenmeTro.Infrastructure.Domain;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.PaymentManagement;
using Newtonsoft.Json;
using System.Web.Configuration;
using Com.ZenmeTro.Commodity.Repository.Linq;
using System.Data;
using Com.ZenmeTro.MDatabase;
using Com.ZenmeTro.MDatabase.Model;
using System.Text;
using WxPayAPI;
using Com.ZenmeTro.Utils;
using System.Web.Routing;
using WxPayAPI_LNKK;
using Com.ZenmeTro.M.WebStore.App_Start;
using Aop.Api.Domain;
using Aop.Api.Request;
using Aop.Api.Response;
using Aop.Api.Util;
using Aop.Api;
using InvoiceTypeEnum = Com.ZenmeTro.Service.ViewModels.Enum.InvoiceTypeEnum;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    /// <summary>
    /// Controller for the purchase helper's online payment actions; OpenId, AccessToken and
    /// IsWeChat come from the WechatController base class.
    /// </summary>
    public class OnlinePayController : WechatController
    {
        /// <summary>
        /// Gives sale orders and their payment rows, which PayOrderValidate and PayCompleteTransfer
        /// use to judge whether an order can be paid or is fully paid.
        /// </summary>
        private ISaleOrderService _saleOrderService;
        /// <summary>
        /// Owns the local online payment orders: validation, building, loading and updating them;
        /// every gateway call in this controller goes through an order loaded from it.
        /// </summary>
        private IPaymentInstructService _paymentInstructService;

        /// <summary>
        /// Both services are passed in by the caller and kept for the controller's lifetime;
        /// nothing else is set up here.
        /// </summary>
        public OnlinePayController(ISaleOrderService saleOrderService, IPaymentInstructService paymentInstructService)
        {
            _saleOrderService = saleOrderService;
            _paymentInstructService = paymentInstructService;
        }

        /// <summary>
        /// 调用微信支付
        /// </summary>
        [HttpPost]
        public ActionResult WeiXinPay(long saleOrderId, decimal amount, int idType)
        {
            // A JSAPI payment needs the payer's WeChat OpenId, so requests from outside WeChat,
            // where the base class has none, stop here before any order is built.
            if (string.IsNullOrEmpty(this.OpenId))
            {
                return new CommonJsonResult((int)ActionCode.Failure, "请在微信中打开");
            }

            SaleOrderViewModel saleOrder;
            List<SaleOrderPaymentViewModel> salepayment;
            decimal payAmount = 0;
            string companyName = "";
            // On success this also sets payAmount, the amount the service accepts for the order,
            // which is what gets charged from here on, rather than the posted amount.
            var errMsg = _paymentInstructService.ExecOnlinePayValidate(saleOrderId, idType, amount, out payAmount, out companyName);
            if (!string.IsNullOrEmpty(errMsg))
            {
                return new CommonJsonResult((int)ActionCode.Failure, errMsg);
            }
            //建立支付订单 返回Status=1的待支付订单 
            string payOrderId = "";
            // An empty error string means success; payOrderId then names the new local order,
            // which is loaded fresh below so its stored TotalAmount drives the gateway request.
            errMsg = _paymentInstructService.BuildPayOrder(saleOrderId, idType, payAmount, out payOrderId);
            if (!string.IsNullOrEmpty(errMsg))
            {
                return new CommonJsonResult((int)ActionCode.Failure, errMsg);
            }
            var onlinePaymentOrder = _paymentInstructService.GetOnlinePayOrder(payOrderId);
            // A pending order may already exist at WeChat under the same id, so the gateway is
            // queried first; only a trade reported as NOTPAY is closed and replaced, and any other
            // answer keeps the current order.
            if (onlinePaymentOrder.Status == 1)
            {
                var resqueryOut = WxPayAPI_LNKK.OrderQuery.Run("", onlinePaymentOrder.OnlinePaymentOrderId);
                if (resqueryOut.GetValue("return_code").ToString() == "SUCCESS")//支付状态返回成功
                {
                    //该订单可能已经关闭或者已经支付 需先判断
                    if (resqueryOut.GetValue("result_code").ToString() == "SUCCESS" && resqueryOut.GetValue("trade_state").ToString() == "NOTPAY") //未支付可以关闭
                    {
                        // 1.关闭未支付的订单 
                        WxPayAPI_LNKK.ClosePay cp = new WxPayAPI_LNKK.ClosePay();
                        WxPayAPI_LNKK.WxPayData resOut = cp.CloseOrder(onlinePaymentOrder.OnlinePaymentOrderId);
                        // The null-conditional means a missing result_code also counts as a failed
                        // close, so the local order is not cancelled unless WeChat confirms the
                        // close.
                        if (resOut.GetValue("result_code")?.ToString() != "SUCCESS")
                        {
                            return new CommonJsonResult((int)ActionCode.Failure, "下单失败");
                        }
                        // 2.关闭成功 原订单置为已取消 旧By 重建支付订单
                        //修改本站支付订单信息  置为已取消
                        onlinePaymentOrder.Status = (int)OnlinePaymentOrderStatus.Cancel;
                        // The old order is cancelled locally before the new one is built, so the
                        // service does not hand back the same pending order again.
                        _paymentInstructService.UpdateOnlinePaymentOrder(onlinePaymentOrder);
                        //建立支付订单 返回Status=1的待支付订单 
                        errMsg = _paymentInstructService.BuildPayOrder(saleOrderId, idType, payAmount, out payOrderId);
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            return new CommonJsonResult((int)ActionCode.Failure, errMsg);
                        }
                        //获取微信唤醒支付参数
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            onlinePaymentOrder = _paymentInstructService.GetOnlinePayOrder(payOrderId);
                        }
                    }
                }
            }
            // The JSAPI call uses the LNKK WeChat library regardless of company name, with the
            // visitor's OpenId and access token from the base class.
            WxPayAPI_LNKK.JsApiPay jsApiPay = new WxPayAPI_LNKK.JsApiPay();
            jsApiPay.openid = this.OpenId;
            jsApiPay.access_token = this.AccessToken;
            try
            {
                // WeChat takes the fee in fen as an integer: a TotalAmount of 12.34 becomes 1234,
                // and the int cast drops anything past two decimals, so 12.345 becomes 1234. The
                // trade expires ten minutes from now.
                WxPayAPI_LNKK.WxPayData unifiedOrderResult = jsApiPay.GetUnifiedOrderResult(onlinePaymentOrder.OnlinePaymentOrderId, $"订单号:{onlinePaymentOrder.OnlinePaymentOrderId}", $"货款,订单号:{onlinePaymentOrder.OnlinePaymentOrderId}", (int)(onlinePaymentOrder.TotalAmount * 100), "zenmetro", DateTime.Now.AddMinutes(10));
                string WxJsApiParameters = jsApiPay.GetJsApiParameters();
                // The client needs both the JSAPI parameters to open WeChat's pay sheet and the
                // local order id to post back to WeiXinReturnUrl afterwards.
                return new CommonJsonResult((int)ActionCode.Success, "", new { WxJsApiParameters, onlinePaymentOrder.OnlinePaymentOrderId });
            }
            catch (Exception ex)
            {
                // Any failure while creating the trade or building the parameters gives the same
                // generic failure message; the exception is not passed to the client.
                return new CommonJsonResult((int)ActionCode.Failure, "下单失败");
            }
        }

        //微信JSAPI支付 返回地址 Url 当跳转到此链接 表明已完成支付
        [HttpPost]
        public ActionResult WeiXinReturnUrl(string OnlinePaymentOrderId)
        {
            // The local order is marked paid only when it is still in status 1 and WeChat itself
            // confirms payment; the call alone is not taken as proof.
            var paymentOrder = _paymentInstructService.GetOnlinePayOrder(OnlinePaymentOrderId);
            if (paymentOrder.Status == 1 && IsWeiXinOrderPaid(paymentOrder))
            {
                paymentOrder.OnlinePayChannelId = (int)OnlinePayChannelEnum.WeChatPay;
                paymentOrder.Status = (int)OnlinePaymentOrderStatus.Paid;
                // The JSAPI path has no gateway trade number here, so the order's own OrderNumber
                // is stored as TradeNo.
                paymentOrder.TradeNo = paymentOrder.OrderNumber;
                _paymentInstructService.UpdateOnlinePaymentOrder(paymentOrder);
            }
            // Success is returned with the order id whether or not the order was updated, so the
            // client moves on to PayCompleteTransfer, which decides from the payment rows.
            return new CommonJsonResult((int)ActionCode.Success, "", paymentOrder.OnlinePaymentOrderId);
        }

        //向微信查询支付订单 交易成功且金额一致才视为已支付
        private bool IsWeiXinOrderPaid(OnlinePaymentOrderViewModel paymentOrder)
        {
            try
            {
                var resqueryOut = WxPayAPI_LNKK.OrderQuery.Run("", paymentOrder.OnlinePaymentOrderId);
                // All four checks must hold: the call and business results succeed, trade_state is
                // SUCCESS, and total_fee equals TotalAmount in fen, compared as text, so an amount
                // of 99.90 must match "9990".
                return Convert.ToString(resqueryOut.GetValue("return_code")) == "SUCCESS"
                    && Convert.ToString(resqueryOut.GetValue("result_code")) == "SUCCESS"
                    && Convert.ToString(resqueryOut.GetValue("trade_state")) == "SUCCESS"
                    && Convert.ToString(resqueryOut.GetValue("total_fee")) == ((int)(paymentOrder.TotalAmount * 100)).ToString();
            }
            catch (Exception ex)
            {
                // A failed query is logged and treated as unpaid, so the caller leaves the order
                // unchanged rather than throwing.
                LogHelper.WriteLogForFolder("WxPay", "订单查询异常", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 支付订单有效性验证 根据订单号等信息校验 后台同理
        /// </summary>
        /// <param name="saleOrderId">订单号</param>
        /// <param name="amount">支付总金额</param>
        /// <param name="saleOrder">返回的订单</param>
        /// <param name="salepayment">返回的支付订单明细 出参可用 如校验不合法 返回为null</param>
        /// <returns>返回空则校验通过 否则返回对应的消息</returns>
        public string PayOrderValidate(long saleOrderId, decimal amount, out SaleOrderViewModel saleOrder, out List<SaleOrderPaymentViewModel> salepayment)
        {
            // Both out parameters are assigned before any check, so callers always get them;
            // salepayment is null when the service returns no payment list.
            saleOrder = _saleOrderService.GetSaleOrder(saleOrderId);
            var payments = _saleOrderService.GetSaleOrderPayments(saleOrderId.ToString());
            if (payments == null)
            {
                salepayment = null;
            }
            else
            {
                salepayment = payments.ToList();
            }
            //订单是否存在
            if (saleOrder == null)
            {
                return "订单未找到";
            }
            else if (saleOrder.SaleCompanyId.ToUpper() == "KUKE")//临时 后期须增加自营订单标志
            {
                return "示例公司暂不支持在线支付";
            }
            else if (saleOrder.InvoiceType.ConvertToInvoiceTypeEnum() == InvoiceTypeEnum.BDK)
            {
                return "不通过采购帮开票订单暂不支持在线支付";
            }
            else if (salepayment == null || !(salepayment.Count > 0))
            {
                return "订单付款信息未找到";
            }
            else if (salepayment[0].PayStatus != "未付款")//订单是否已付 已付过的不能在付
            {
                return "订单状态错误";
            }
            //订单金额须与传入金额一致 防止参数篡改
            else if (salepayment[0].ReceivPrice != amount)
            {
                return "支付金额错误";
            }
            // An empty string means every check passed.
            return "";
        }
        /// <summary>
        /// 返回错误
        /// </summary>
        /// <param name="errCode"></param>
        /// <returns></returns>
        public string GetErrMsg(int errCode)
        {
            // Codes 1 to 6 map to messages; any other code, including 0, gives an empty string.
            string msg = "";
            switch (errCode)
            {
                case 1:
                    msg = "订单未找到";
                    break;
                case 2:
                    msg = "订单金额错误";
                    break;
                case 3:
                    msg = "示例公司不支持在线支付";
                    break;
                case 4:
                    msg = "订单状态错误";
                    break;
                case 5:
                    msg = "订单支付中,请耐心等待";
                    break;
                case 6:
                    msg = "订单已支付";
                    break;
            }
            return msg;
        }


        //支付处理中间页
        public ActionResult PayCompleteTransfer(string OnlinePaymentOrderId)
        {
            // With no order id there is nothing to look up, so the visitor goes back to the
            // pending-payment list, the WeChat variant when inside WeChat.
            if (string.IsNullOrEmpty(OnlinePaymentOrderId))
            {
                if (IsWeChat)
                {
                    return Redirect("/PurchaseHelper/Purchase/WaitPaymentWeiXin");
                }
                else
                {
                    return Redirect("/PurchaseHelper/Purchase/WaitPayment");
                }
            }
            var onlinePaymentOrder = _paymentInstructService.GetOnlinePayOrder(OnlinePaymentOrderId);
            // The online order's OrderNumber has "|" swapped for "-" before the lookup, so "A|B"
            // asks for the payment rows of "A-B".
            var salepayment = _saleOrderService.GetSaleOrderPayments(onlinePaymentOrder.OrderNumber.Replace("|", "-"));
            // An empty list is sent back to the pending page first; without this, a count of 0
            // paid rows out of 0 would count as fully paid.
            if (salepayment == null || salepayment.Count == 0)
            {
                if (IsWeChat)
                {
                    return Redirect("/PurchaseHelper/Purchase/WaitPaymentWeiXin");
                }
                else
                {
                    return Redirect("/PurchaseHelper/Purchase/WaitPayment");
                }
            }
            var paystatus = salepayment.Count(o => o.PayStatus == "已付款");
            // The order counts as paid only when every payment row reads paid; with three rows and
            // two paid, the visitor stays on the pending page.
            if (paystatus == salepayment.Count)   //支付成功
            {
                return Redirect("/PurchaseHelper/Purchase/WaitDeliveryPurchaseOrder");
            }
            else
            {
                if (IsWeChat)
                {
                    return Redirect("/PurchaseHelper/Purchase/WaitPaymentWeiXin");
                }
                else
                {
                    return Redirect("/PurchaseHelper/Purchase/WaitPayment");
                }
            }
        }

        public ActionResult PrivatePayment(string payOrderId, string amount, string idType, string payMode, string CompanyName)
        {
            PaymentManagement.PaymentManagement payMgt = new PaymentManagement.PaymentManagement();
            MDatabase.IDatabase database = new MDatabase.Database("SqlServerTelvaLio");
            StringBuilder sbSql = new StringBuilder();
            // Fetches the buyer's company name for the order, using the Chinese name when it is
            // non-empty and the English name otherwise; the id is passed as a parameter, not
            // joined into the SQL.
            sbSql.AppendLine("	SELECT  (CASE WHEN ISNULL(b.CompanyName_CN,'')='' THEN b.CompanyName_EN ELSE b.CompanyName_CN END ) AS CompanyName	");
            sbSql.AppendLine("	FROM    TelvaLio.dbo.PurchaseHelperCustomerPurchaseOrdersTotal a	");
            sbSql.AppendLine("	INNER JOIN TelvaLio.dbo.TelvaLioUser b ON(a.User_Name=b.user_name)	");
            sbSql.AppendLine("	WHERE 1=1	");
            sbSql.AppendLine("	AND  a.PurchaseHelperCustomerPurchaseOrdersTotalID =@PurchaseHelperCustomerPurchaseOrdersTotalID	");
            var parameters = new List<MDbParameter>();
            parameters.Add(new MDbParameter("PurchaseHelperCustomerPurchaseOrdersTotalID", payOrderId));
            var data = database.GetTableBySql(sbSql.ToString(), parameters);
            // Both branches do the same work apart from the code passed to MakeOnlinePaymentOrder:
            // "6" when payMode is wxpay and "7" for any other mode. The amount string is passed
            // twice and shown with a yuan sign.
            if (payMode == "wxpay")
            {
                payMgt.MakeOnlinePaymentOrder(payOrderId, idType, amount, amount, "6", "对私支付", "");
                // Rows[0] assumes the query found the order; with no matching row this indexer
                // throws.
                ViewBag.CompanyName = Utils.Utils.GetString(data.Rows[0], "CompanyName");
                ViewBag.amount = "￥" + amount;
                ViewBag.payMode = payMode;
            }
            else
            {
                payMgt.MakeOnlinePaymentOrder(payOrderId, idType, amount, amount, "7", "对私支付", "");
                ViewBag.CompanyName = Utils.Utils.GetString(data.Rows[0], "CompanyName");
                ViewBag.amount = "￥" + amount;
                ViewBag.payMode = payMode;
            }
            return View();
        }
        /// <summary>
        /// 手机线上微信支持:ue/wx分享支付｜H5微信浏览器支付
        /// </summary>
        /// <param name="saleOrderId"></param>
        /// <param name="amount"></param>
        /// <param name="idType"></param>
        /// <param name="payType"></param>
        /// <param name="payMode"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult WeiXinH5Pay(long saleOrderId, decimal amount, int idType,int payType,string payMode)
        {

            SaleOrderViewModel saleOrder;
            List<SaleOrderPaymentViewModel> salepayment;
            decimal payAmount = 0;
            string companyName = ""; string msg = "";
            string payOrderId="";
            OnlinePaymentOrderViewModel paymentOrder;
            // payType 0 goes through gateway payment; payType 1 gets a URL to the private-payment
            // page; any other value falls through to the failure at the end.
            if (payType == 0)
            {
              var errMsg = _paymentInstructService.ExecOnlinePayValidate(saleOrderId, idType, amount, out payAmount, out companyName);
              if (!string.IsNullOrEmpty(errMsg))
              {
                return new CommonJsonResult((int)ActionCode.Failure, errMsg);
              }
              //建立支付订单 返回Status=1的待支付订单 
              
              errMsg = _paymentInstructService.BuildPayOrder(saleOrderId, idType, payAmount, out payOrderId);
              if (!string.IsNullOrEmpty(errMsg))
              {
                  return new CommonJsonResult((int)ActionCode.Failure, errMsg);
              }
              paymentOrder = _paymentInstructService.GetOnlinePayOrder(payOrderId);
              // The company name from validation picks the merchant setup; a name that is neither
              // NJKK nor LNKK, after uppercasing, leaves the built order unused and returns
              // failure with an empty message.
              if (companyName.ToUpper()=="NJKK")
              {
                  return WxPayH5(saleOrderId, idType, payAmount, ref msg, ref payOrderId, ref paymentOrder); 
              }
              if (companyName.ToUpper() == "LNKK")
              {
                  return WxPayH5_LNKK(saleOrderId, idType, payAmount, ref msg, ref payOrderId, ref paymentOrder);
                 
              }
            }
            else if (payType == 1)
            {
                // The private-payment URL carries the sale order id as payOrderId and a fixed
                // idType of 1; PrivatePayment then looks up the company name itself.
                var url="/PurchaseHelper/OnlinePay/PrivatePayment?payMode="+payMode+"&payOrderId="+saleOrderId+"&amount="+amount+"&idType=1&CompanyName="+Utils.Utils.Escape("");
                return new CommonJsonResult((int)ActionCode.Success, "",new { url });
            }

            return new CommonJsonResult((int)ActionCode.Failure, "");
        }

        /// <summary>
        /// 使用微信H5 支付
        /// NJKK
        /// </summary>
        /// <param name="saleOrderId"></param>
        /// <param name="idType"></param>
        /// <param name="payAmount"></param>
        /// <param name="msg"></param>
        /// <param name="payOrderId"></param>
        /// <param name="paymentOrder"></param>
        private ActionResult WxPayH5(long saleOrderId,int idType, decimal payAmount, ref string msg, ref string payOrderId, ref OnlinePaymentOrderViewModel paymentOrder)
        {

            // Same query, close and rebuild sequence as WeiXinPay, but through the WxPayAPI
            // library for NJKK; the ref parameters let the rebuilt order id and order replace the
            // caller's values.
            if (paymentOrder.Status == 1)
            {
                var resqueryOut = WxPayAPI.OrderQuery.Run("", paymentOrder.OnlinePaymentOrderId);
                if (resqueryOut.GetValue("return_code").ToString() == "SUCCESS")//支付状态返回成功
                {
                    //该订单可能已经关闭或者已经支付 需先判断
                    if (resqueryOut.GetValue("result_code").ToString() == "SUCCESS" && resqueryOut.GetValue("trade_state").ToString() == "NOTPAY") //未支付可以关闭
                    {
                        // 1.关闭未支付的订单 
                        WxPayAPI.ClosePay cp = new WxPayAPI.ClosePay();
                        WxPayAPI.WxPayData resOut = cp.CloseOrder(paymentOrder.OnlinePaymentOrderId);
                        if (resOut.GetValue("result_code")?.ToString() != "SUCCESS")
                        {
                            return new CommonJsonResult((int)ActionCode.Failure, "下单失败");
                        }
                        // 2.关闭成功 原订单置为已取消 旧By 重建支付订单
                        //修改本站支付订单信息  置为已取消
                        paymentOrder.Status = (int)OnlinePaymentOrderStatus.Cancel;
                        _paymentInstructService.UpdateOnlinePaymentOrder(paymentOrder);
                        //建立支付订单 返回Status=1的待支付订单 
                        msg = _paymentInstructService.BuildPayOrder(saleOrderId, idType, payAmount, out payOrderId);
                        if (!string.IsNullOrEmpty(msg))
                        {
                            return new CommonJsonResult((int)ActionCode.Failure, msg);
                        }
                        //获取微信唤醒支付参数
                        if (string.IsNullOrEmpty(msg))
                        {
                            paymentOrder = _paymentInstructService.GetOnlinePayOrder(payOrderId);
                        }
                    }
                }
            }
            WxPayAPI.MWebPay mw = new WxPayAPI.MWebPay();
            try
            {
                // Places an H5 unified order, amount in fen as in WeiXinPay (TotalAmount 8.50
                // sends 850); both return_code and result_code must be SUCCESS before mweb_url,
                // the page that opens WeChat to pay, is handed back.
                WxPayAPI.WxPayData wx = mw.UnifiedOrder(paymentOrder.OnlinePaymentOrderId, $"订单号:{paymentOrder.OnlinePaymentOrderId}", $"货款,订单号:{paymentOrder.OnlinePaymentOrderId}", (int)(paymentOrder.TotalAmount * 100), "zenmetro");
                if (wx.GetValue("return_code").ToString() == "SUCCESS" && wx.GetValue("result_code").ToString() == "SUCCESS")
                {
                    return new CommonJsonResult((int)ActionCode.Success, "", new { mweb_url = wx.GetValue("mweb_url").ToString(), orderId = paymentOrder.OnlinePaymentOrderId });
                }
                else
                {
                    // The full gateway reply is logged as JSON, and the order id goes back to the
                    // client with the failure.
                    LogHelper.WriteLogForFolder("WxPay", "统一下单失败", wx.ToJson());
                    return new CommonJsonResult((int)ActionCode.Failure, "下单失败", new { OnlinePaymentOrderId = paymentOrder.OnlinePaymentOrderId });
                }

            }
            catch(Exception ex)
            {
                return new CommonJsonResult((int)ActionCode.Failure, "下单失败");
            }
        }
        /// <summary>
        /// 使用微信H5 支付
        /// LNKK
        /// </summary>
        /// <param name="saleOrderId"></param>
        /// <param name="idType"></param>
        /// <param name="payAmount"></param>
        /// <param name="msg"></param>
        /// <param name="payOrderId"></param>
        /// <param name="paymentOrder"></param>
        private ActionResult WxPayH5_LNKK(long saleOrderId, int idType, decimal payAmount, ref string msg, ref string payOrderId, ref OnlinePaymentOrderViewModel paymentOrder)
        {

            // Mirrors WxPayH5 step for step, but every gateway call goes through the WxPayAPI_LNKK
            // library and its merchant setup.
            if (paymentOrder.Status == 1)
            {
                var resqueryOut = WxPayAPI_LNKK.OrderQuery.Run("", paymentOrder.OnlinePaymentOrderId);
                if (resqueryOut.GetValue("return_code").ToString() == "SUCCESS")//支付状态返回成功
                {
                    //该订单可能已经关闭或者已经支付 需先判断
                    if (resqueryOut.GetValue("result_code").ToString() == "SUCCESS" && resqueryOut.GetValue("trade_state").ToString() == "NOTPAY") //未支付可以关闭
                    {
                        // 1.关闭未支付的订单 
                        WxPayAPI_LNKK.ClosePay cp = new WxPayAPI_LNKK.ClosePay();
                        WxPayAPI_LNKK.WxPayData resOut = cp.CloseOrder(paymentOrder.OnlinePaymentOrderId);
                        if (resOut.GetValue("result_code")?.ToString() != "SUCCESS")
                        {
                            return new CommonJsonResult((int)ActionCode.Failure, "下单失败");
                        }
                        // 2.关闭成功 原订单置为已取消 旧By 重建支付订单
                        //修改本站支付订单信息  置为已取消
                        paymentOrder.Status = (int)OnlinePaymentOrderStatus.Cancel;
                        _paymentInstructService.UpdateOnlinePaymentOrder(paymentOrder);
                        //建立支付订单 返回Status=1的待支付订单 
                        msg = _paymentInstructService.BuildPayOrder(saleOrderId, idType, payAmount, out payOrderId);
                        if (!string.IsNullOrEmpty(msg))
                        {
                            return new CommonJsonResult((int)ActionCode.Failure, msg);
                        }
                        //获取微信唤醒支付参数
                        if (string.IsNullOrEmpty(msg))
                        {
                            paymentOrder = _paymentInstructService.GetOnlinePayOrder(payOrderId);
                        }
                    }
                }
            }
            WxPayAPI_LNKK.MWebPay mw = new WxPayAPI_LNKK.MWebPay();
            try
            {
                WxPayAPI_LNKK.WxPayData wx = mw.UnifiedOrder(paymentOrder.OnlinePaymentOrderId, $"订单号:{paymentOrder.OnlinePaymentOrderId}", $"货款,订单号:{paymentOrder.OnlinePaymentOrderId}", (int)(paymentOrder.TotalAmount * 100), "zenmetro");
                if (wx.GetValue("return_code").ToString() == "SUCCESS" && wx.GetValue("result_code").ToString() == "SUCCESS")
                {
                    return new CommonJsonResult((int)ActionCode.Success, "", new { mweb_url = wx.GetValue("mweb_url").ToString(), orderId = paymentOrder.OnlinePaymentOrderId });
                }
                else
                {
                    LogHelper.WriteLogForFolder("WxPay", "统一下单失败", wx.ToJson());
                    return new CommonJsonResult((int)ActionCode.Failure, "下单失败", new { OnlinePaymentOrderId = paymentOrder.OnlinePaymentOrderId });
                }

            }
            catch (Exception ex)
            {
                return new CommonJsonResult((int)ActionCode.Failure, "下单失败");
            }
        }
        /// <summary>
        /// 手机线上支付宝支持:支付宝H5
        /// </summary>
        /// <param name="saleOrderId"></param>
        /// <param name="amount"></param>
        /// <param name="idType"></param>
        /// <param name="payType"></param>
        /// <param name="payMode"></param>
        /// <returns></returns>
        public ActionResult WapPayH5(long saleOrderId, decimal amount, int idType, int payType, string payMode)
        {
            SaleOrderViewModel saleOrder;
            List<SaleOrderPaymentViewModel> salepayment;
            decimal payAmount = 0;
            string companyName = "";
            // Unlike WeiXinH5Pay, any payType other than 0 is sent to the private-payment page,
            // and there is no HttpPost restriction on this action.
            if (payType == 0)
            {
              var errMsg = _paymentInstructService.ExecOnlinePayValidate(saleOrderId, idType, amount, out payAmount, out companyName);
              if (!string.IsNullOrEmpty(errMsg))
              {
                return new CommonJsonResult((int)ActionCode.Failure, errMsg);
              }
              //建立支付订单 返回Status=1的待支付订单 
              string payOrderId = "";
              errMsg = _paymentInstructService.BuildPayOrder(saleOrderId, idType, payAmount, out payOrderId);
              if (!string.IsNullOrEmpty(errMsg))
              {
                  return new CommonJsonResult((int)ActionCode.Failure, errMsg);
              }
              var paymentOrder = _paymentInstructService.GetOnlinePayOrder(payOrderId);
              // Company names other than NJKK and LNKK fall through to the "支付失败" failure below
              // after the local order has been built.
              if (companyName.ToUpper() == "NJKK")
              {
                  return AlipayH5(paymentOrder);
              }
              if (companyName.ToUpper() == "LNKK")
              {
                  return AlipayH5_LNKK(paymentOrder);
              }
           
            }
            else
            {
                var url = "/PurchaseHelper/OnlinePay/PrivatePayment?payMode=" + payMode + "&payOrderId=" + saleOrderId + "&amount=" + amount + "&idType=1&CompanyName=" + Utils.Utils.Escape("");
                return new CommonJsonResult((int)ActionCode.Success, "", new { url });
            }
            return new CommonJsonResult((int)ActionCode.Failure, "支付失败");
        }
        /// <summary>
        /// 手机线上支付宝支持:支付宝H5
        /// NJKK
        /// </summary>
        /// <param name="paymentOrder"></param>
        /// <returns></returns>
        private ActionResult AlipayH5(OnlinePaymentOrderViewModel paymentOrder)
        {
            // The client is built from the AlipayConfig settings for NJKK; AlipayH5_LNKK differs
            // only in using AlipayConfig_LNKK and its own return and notify paths.
            DefaultAopClient client = new DefaultAopClient(AlipayConfig.gatewayUrl, AlipayConfig.app_id, AlipayConfig.private_key, "json", "1.0", AlipayConfig.sign_type, AlipayConfig.alipay_public_key, AlipayConfig.charset, false);
            AlipayTradeWapPayModel model = new AlipayTradeWapPayModel();
            model.Body = "货款";
            model.Subject = "货款";
            // Alipay is sent the order's PayAmount as text, while the return handler later
            // compares the paid total with TotalAmount.
            model.TotalAmount = paymentOrder.PayAmount.ToString();
            model.OutTradeNo = paymentOrder.OnlinePaymentOrderId;
            model.ProductCode = "QUICK_WAP_WAY";
            AlipayTradeWapPayRequest request = new AlipayTradeWapPayRequest();
            // The return URL is built from the current request's scheme and host, so after payment
            // Alipay sends the browser back to the same site's WapPayH5ReturnUrl.
            string returnUrl = HttpContext.Request.Url.Scheme + "://" + HttpContext.Request.Url.Host;
            request.SetReturnUrl(returnUrl + "/PurchaseHelper/OnlinePay/WapPayH5ReturnUrl");
            request.SetNotifyUrl("https://www.store.example/OnlinePay/Alipay/NotifyUrl_WapH5.aspx");
            request.SetBizModel(model);
            AlipayTradeWapPayResponse response = null;
            LogHelper.WriteLogForFolder(@"OnlinePay\Alipay", "支付请求参数表",
                  "OutTradeNo=" + model.OutTradeNo +
                  "&TotalAmount=" + model.TotalAmount +
                  "&Subject=" + model.Subject +
                  "&Body=" + model.Body + "&ProductCode=" + model.ProductCode);
            try
            {
                // pageExecute with "post" builds the payment request for the browser; its Body is
                // passed to the client to open Alipay. Any error is logged and its full text
                // returned as the message.
                response = client.pageExecute(request, null, "post") as AlipayTradeWapPayResponse;
                return new CommonJsonResult((int)ActionCode.Success, "", response.Body);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogForFolder(@"OnlinePay\Alipay", "支付请求异常", ex.ToString());
                return new CommonJsonResult((int)ActionCode.Failure, ex.ToString());
            }
        }
        /// <summary>
        /// 手机线上支付宝支持:支付宝H5
        /// LNKK
        /// </summary>
        /// <param name="paymentOrder"></param>
        /// <returns></returns>
        private ActionResult AlipayH5_LNKK(OnlinePaymentOrderViewModel paymentOrder)
        {
            // Same request as AlipayH5, signed with the LNKK merchant keys so
            // WapPayH5_LNKKReturnUrl can verify the reply with the same key set.
            DefaultAopClient client = new DefaultAopClient(AlipayConfig_LNKK.gatewayUrl, AlipayConfig_LNKK.app_id, AlipayConfig_LNKK.private_key, "json", "1.0", AlipayConfig_LNKK.sign_type, AlipayConfig_LNKK.alipay_public_key, AlipayConfig_LNKK.charset, false);
            AlipayTradeWapPayModel model = new AlipayTradeWapPayModel();
            model.Body = "货款";
            model.Subject = "货款";
            model.TotalAmount = paymentOrder.PayAmount.ToString();
            model.OutTradeNo = paymentOrder.OnlinePaymentOrderId;
            model.ProductCode = "QUICK_WAP_WAY";
            AlipayTradeWapPayRequest request = new AlipayTradeWapPayRequest();
            string returnUrl = HttpContext.Request.Url.Scheme + "://" + HttpContext.Request.Url.Host;
            request.SetReturnUrl(returnUrl + "/PurchaseHelper/OnlinePay/WapPayH5_LNKKReturnUrl");
            request.SetNotifyUrl("https://www.store.example/OnlinePay/Alipay_LNKK/NotifyUrl_WapH5.aspx");
            request.SetBizModel(model);
            AlipayTradeWapPayResponse response = null;
            LogHelper.WriteLogForFolder(@"OnlinePay\Alipay", "支付请求参数表",
                  "OutTradeNo=" + model.OutTradeNo +
                  "&TotalAmount=" + model.TotalAmount +
                  "&Subject=" + model.Subject +
                  "&Body=" + model.Body + "&ProductCode=" + model.ProductCode);
            try
            {
                response = client.pageExecute(request, null, "post") as AlipayTradeWapPayResponse;
                return new CommonJsonResult((int)ActionCode.Success, "", response.Body);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogForFolder(@"OnlinePay\Alipay", "支付请求异常", ex.ToString());
                return new CommonJsonResult((int)ActionCode.Failure, ex.ToString());
            }
        }

        /// <summary>
        /// 手机支付宝支持(NJKK)
        /// 支付完同步通知返回（支付成功）
        /// </summary>
        /// <returns></returns>
        public ActionResult WapPayH5ReturnUrl()
        {
            string orderNo = "";
            try
            {
                // Reads the query string Alipay appends on return. The indexer on out_trade_no
                // throws when the key is missing, for example on an empty query, and the catch
                // below then shows the failure text.
                var sortedDic = GetRequestGet();
                string strlog = JsonConvert.SerializeObject(sortedDic);
                LogHelper.WriteLogForFolder(@"OnlinePay\Alipay", "同步通知原始URL", base.Request.RawUrl);
                orderNo = sortedDic["out_trade_no"] ?? "";
                if (sortedDic.Count > 0)
                {

                    // The signature over the query parameters is checked with the NJKK Alipay
                    // public key; without it a hand-made URL could mark an order paid.
                    bool RSACheckV1 = AlipaySignature.RSACheckV1(sortedDic, AlipayConfig.alipay_public_key, AlipayConfig.charset, AlipayConfig.sign_type, false);

                    if (RSACheckV1 == true)
                    {
                        string out_trade_no = sortedDic["out_trade_no"] ?? ""; //商户订单号
                        string tradeNo = sortedDic["trade_no"] ?? "";//支付宝交易号
                        // A missing or unparsable total_amount leaves total_fee at 0, which fails
                        // the amount match below unless the order total is also 0.
                        decimal total_fee = 0; decimal.TryParse(sortedDic["total_amount"] ?? "", out total_fee);
                        string seller_id = sortedDic["seller_id"] ?? "";//付款卖家

                        var paymentOrder = _paymentInstructService.GetOnlinePayOrder(out_trade_no);
                        // The order is updated only when the returned id and amount match the
                        // stored order, and only while it is still WaitPay, so a repeated return
                        // visit changes nothing.
                        if (paymentOrder.OnlinePaymentOrderId == out_trade_no && paymentOrder.TotalAmount == total_fee)
                        {
                            if (paymentOrder.Status == (int)OnlinePaymentOrderStatus.WaitPay)
                            {
                                paymentOrder.SellerId = seller_id;
                                paymentOrder.OnlinePayChannelId = (int)OnlinePayChannelEnum.WapAlipay;
                                paymentOrder.Status = (int)OnlinePaymentOrderStatus.Paid;
                                paymentOrder.ReceiptAmount = total_fee;
                                paymentOrder.TradeNo = tradeNo;
                                _paymentInstructService.UpdateOnlinePaymentOrder(paymentOrder);
                            }
                        }
                        // After any verified return the browser goes to PayCompleteTransfer, which
                        // decides from the sale order's payment rows whether payment is complete.
                        return Redirect("/PurchaseHelper/OnlinePay/PayCompleteTransfer?OnlinePaymentOrderId=" + out_trade_no);
                    }
                    else
                    {
                        return Content("支付失败");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogForFolder(@"OnlinePay\Alipay", "同步通知异常", base.Request.RawUrl + "\n" + ex.ToString());
                return Content("支付失败");
            }
            return Content("支付失败");
        }
        /// <summary>
        /// 手机支付宝支持(LNKK)
        /// 支付完同步通知返回（支付成功）
        /// </summary>
        /// <returns></returns>
        public ActionResult WapPayH5_LNKKReturnUrl()
        {
            string orderNo = "";
            try
            {
                var sortedDic = GetRequestGet();
                string strlog = JsonConvert.SerializeObject(sortedDic);
                LogHelper.WriteLogForFolder(@"OnlinePay\Alipay", "同步通知原始URL", base.Request.RawUrl);
                orderNo = sortedDic["out_trade_no"] ?? "";
                if (sortedDic.Count > 0)
                {

                    // Same handling as WapPayH5ReturnUrl, but the signature is verified with the
                    // LNKK public key; the channel is still recorded as WapAlipay.
                    bool RSACheckV1 = AlipaySignature.RSACheckV1(sortedDic, AlipayConfig_LNKK.alipay_public_key, AlipayConfig_LNKK.charset, AlipayConfig_LNKK.sign_type, false);

                    if (RSACheckV1 == true)
                    {
                        string out_trade_no = sortedDic["out_trade_no"] ?? ""; //商户订单号
                        string tradeNo = sortedDic["trade_no"] ?? "";//支付宝交易号
                        decimal total_fee = 0; decimal.TryParse(sortedDic["total_amount"] ?? "", out total_fee);
                        string seller_id = sortedDic["seller_id"] ?? "";//付款卖家

                        var paymentOrder = _paymentInstructService.GetOnlinePayOrder(out_trade_no);
                        if (paymentOrder.OnlinePaymentOrderId == out_trade_no && paymentOrder.TotalAmount == total_fee)
                        {
                            if (paymentOrder.Status == (int)OnlinePaymentOrderStatus.WaitPay)
                            {
                                paymentOrder.SellerId = seller_id;
                                paymentOrder.OnlinePayChannelId = (int)OnlinePayChannelEnum.WapAlipay;
                                paymentOrder.Status = (int)OnlinePaymentOrderStatus.Paid;
                                paymentOrder.ReceiptAmount = total_fee;
                                paymentOrder.TradeNo = tradeNo;
                                _paymentInstructService.UpdateOnlinePaymentOrder(paymentOrder);
                            }
                        }
                        return Redirect("/PurchaseHelper/OnlinePay/PayCompleteTransfer?OnlinePaymentOrderId=" + out_trade_no);
                    }
                    else
                    {
                        return Content("支付失败");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogForFolder(@"OnlinePay\Alipay", "同步通知异常", base.Request.RawUrl + "\n" + ex.ToString());
                return Content("支付失败");
            }
            return Content("支付失败");
        }
        /// <summary>
        /// 解析支付宝get参数
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetRequestGet()
        {
            int i = 0;
            Dictionary<string, string> sArray = new Dictionary<string, string>();
            NameValueCollection coll;
            //Load QueryString variables into NameValueCollection variable.
            coll = Request.QueryString;

            // Get names of all query string keys into a string array.
            String[] requestItem = coll.AllKeys;

            for (i = 0; i < requestItem.Length; i++)
            {
                // Each query-string name becomes a key; a repeated name gives its values joined by
                // commas, and an item with no name has a null key, so Add throws.
                sArray.Add(requestItem[i], Request.QueryString[requestItem[i]]);
            }

            return sArray;
        }
    }
}
