// Stands in for OrderQuery of the WeChat Pay SDK (WxPayAPI_LNKK, LNKK merchant copy): /pay/orderquery.
namespace WxPayAPI_LNKK
{
    public class OrderQuery
    {
        public static WxPayData Run(string transaction_id, string out_trade_no)
        {
            WxPayData data = new WxPayData();
            data.SetValue("transaction_id", transaction_id);
            data.SetValue("out_trade_no", out_trade_no);
            WxPayData result = new WxPayData();
            WxPayAPI.WxPayApi.Post("/pay/orderquery", "LNKK", data, result);
            return result;
        }
    }
}
