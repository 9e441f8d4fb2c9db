// Stands in for ClosePay of the WeChat Pay SDK (WxPayAPI, NJKK merchant copy): /pay/closeorder.
namespace WxPayAPI
{
    public class ClosePay
    {
        public WxPayData CloseOrder(string out_trade_no)
        {
            WxPayData data = new WxPayData();
            data.SetValue("out_trade_no", out_trade_no);
            WxPayData result = new WxPayData();
            WxPayApi.Post("/pay/closeorder", "NJKK", data, result);
            return result;
        }
    }
}
