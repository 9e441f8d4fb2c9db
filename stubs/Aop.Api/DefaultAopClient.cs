// Stands in for Aop.Api.DefaultAopClient of the Alipay SDK. pageExecute builds, as the SDK does, the
// auto-submitting form that takes the buyer's browser to the gateway (gatewayUrl) with the request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Aop.Api.Request;
using Aop.Api.Response;

namespace Aop.Api
{
    public class DefaultAopClient
    {
        private readonly string serverUrl, appId, format, version, signType, charset;

        /// <summary>
        /// Unlike the Alipay SDK, which signs each request with the app private key, this stub
        /// keeps no key and pageExecute adds no sign field to the form.
        /// </summary>
        public DefaultAopClient(string serverUrl, string appId, string privateKeyPem, string format, string version, string signType, string alipayPublicKey, string charset, bool keyFromFile)
        {
            this.serverUrl = serverUrl;
            this.appId = appId;
            this.format = format;
            this.version = version;
            this.signType = signType;
            this.charset = charset;
        }

        public AlipayTradeWapPayResponse pageExecute(AlipayTradeWapPayRequest request, string accessToken, string reqMethod)
        {
            var model = request.BizModel;
            var fields = new Dictionary<string, string>
            {
                { "app_id", appId }, { "method", "alipay.trade.wap.pay" }, { "format", format }, { "charset", charset },
                { "sign_type", signType }, { "timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, { "version", version },
                { "return_url", request.ReturnUrl }, { "notify_url", request.NotifyUrl },
                { "biz_content", "{\"body\":\"" + model.Body + "\",\"subject\":\"" + model.Subject + "\",\"out_trade_no\":\"" + model.OutTradeNo +
                    "\",\"total_amount\":\"" + model.TotalAmount + "\",\"product_code\":\"" + model.ProductCode + "\"}" }
            };
            StringBuilder form = new StringBuilder("<form id='alipaysubmit' name='alipaysubmit' action='" + serverUrl + "?charset=" + charset + "' method='" + reqMethod + "'>");
            foreach (var field in fields)
            {
                form.Append("<input type='hidden' name='" + field.Key + "' value='" + WebUtility.HtmlEncode(field.Value) + "'/>");
            }
            form.Append("<input type='submit' value='post' style='display:none;'></form><script>document.forms['alipaysubmit'].submit();</script>");
            return new AlipayTradeWapPayResponse { Body = form.ToString() };
        }
    }
}
