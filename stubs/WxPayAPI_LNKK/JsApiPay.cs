// Stands in for JsApiPay of the WeChat Pay SDK (WxPayAPI_LNKK): JSAPI unified order for the user's
// openid, then the parameters the page hands to WeixinJSBridge getBrandWCPayRequest.
using System;
using System.Security.Cryptography;
using System.Text;

namespace WxPayAPI_LNKK
{
    /// <summary>
    /// paySign here is the uppercase hex MD5 of the five fields alone, while the SDK's MakeSign
    /// appends &amp;key= and the merchant key before hashing, so the two signs differ.
    /// </summary>
    public class JsApiPay
    {
        public string openid { get; set; }

        public string access_token { get; set; }

        public WxPayData unifiedOrderResult { get; set; }

        public WxPayData GetUnifiedOrderResult(string out_trade_no, string body, string detail, int total_fee, string attach, DateTime time_expire)
        {
            WxPayData data = new WxPayData();
            data.SetValue("out_trade_no", out_trade_no);
            data.SetValue("body", body);
            data.SetValue("detail", detail);
            data.SetValue("total_fee", total_fee);
            data.SetValue("attach", attach);
            data.SetValue("time_expire", time_expire.ToString("yyyyMMddHHmmss"));
            data.SetValue("trade_type", "JSAPI");
            data.SetValue("openid", openid);
            WxPayData result = new WxPayData();
            WxPayAPI.WxPayApi.Post("/pay/unifiedorder", "LNKK", data, result);
            if (Convert.ToString(result.GetValue("return_code")) != "SUCCESS" || Convert.ToString(result.GetValue("result_code")) != "SUCCESS")
            {
                throw new Exception("UnifiedOrder response error: " + result.ToJson());
            }
            unifiedOrderResult = result;
            return result;
        }

        public string GetJsApiParameters()
        {
            WxPayData jsApiParam = new WxPayData();
            jsApiParam.SetValue("appId", unifiedOrderResult.GetValue("appid"));
            jsApiParam.SetValue("timeStamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString());
            jsApiParam.SetValue("nonceStr", Guid.NewGuid().ToString("N"));
            jsApiParam.SetValue("package", "prepay_id=" + unifiedOrderResult.GetValue("prepay_id"));
            jsApiParam.SetValue("signType", "MD5");
            string text = "appId=" + jsApiParam.GetValue("appId") + "&nonceStr=" + jsApiParam.GetValue("nonceStr") + "&package=" + jsApiParam.GetValue("package") + "&signType=MD5&timeStamp=" + jsApiParam.GetValue("timeStamp");
            using (MD5 md5 = MD5.Create())
            {
                jsApiParam.SetValue("paySign", BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", ""));
            }
            return jsApiParam.ToJson();
        }
    }
}
