// Stands in for ClosePay of the WeChat Pay SDK (WxPayAPI_LNKK, LNKK merchant copy): /pay/closeorder.
namespace WxPayAPI_LNKK
{
    public class ClosePay
    {
        public WxPayData CloseOrder(string out_trade_no)
        {
            WxPayData data = new WxPayData();
            data.SetValue("out_trade_no", out_trade_no);
            WxPayData result = new WxPayData();
            WxPayAPI.WxPayApi.Post("/pay/closeorder", "LNKK", data, result);
            return result;
        }
    }
}
