// Stands in for MWebPay of the WeChat Pay SDK (WxPayAPI_LNKK, LNKK merchant copy): H5 (MWEB) unified order.
namespace WxPayAPI_LNKK
{
    public class MWebPay
    {
        public WxPayData UnifiedOrder(string out_trade_no, string body, string detail, int total_fee, string attach)
        {
            WxPayData data = new WxPayData();
            data.SetValue("out_trade_no", out_trade_no);
            data.SetValue("body", body);
            data.SetValue("detail", detail);
            data.SetValue("total_fee", total_fee);
            data.SetValue("attach", attach);
            data.SetValue("trade_type", "MWEB");
            WxPayData result = new WxPayData();
            WxPayAPI.WxPayApi.Post("/pay/unifiedorder", "LNKK", data, result);
            return result;
        }
    }
}
