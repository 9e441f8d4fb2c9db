// Stand-in for the payment gateways: WeChat Pay API (POST /pay/unifiedorder, /pay/orderquery,
// /pay/closeorder with <xml> bodies; GET /wxpay/mweb, the H5 cashier page of mweb_url) and the
// Alipay WAP gateway (POST /gateway.do, the form the buyer's browser submits; POST /alipay/verify,
// the sign check of a sync return: true only for the sign it issued, checked with the Alipay public
// key of the app the order was placed under, "alipay-public-key-" + app_id). Every order stays
// unpaid (NOTPAY / WAIT_BUYER_PAY) unless a test itself calls GET /wxpay/pay?out_trade_no= or
// GET /alipay/pay?out_trade_no=, which marks that one order paid (the Alipay one answers with the
// redirect to the order's return_url carrying the signed result, as Alipay sends the buyer back).
using System.Collections.Concurrent;
using System.Text.Json;
using System.Xml.Linq;

public static partial class Endpoints
{
    private static readonly ConcurrentDictionary<string, Dictionary<string, string>> _wxOrders = new();
    private static readonly ConcurrentDictionary<string, Dictionary<string, string>> _aliTrades = new();

    private static IResult WxXml(Dictionary<string, string> values) =>
        Results.Text(new XElement("xml", values.Select(v => new XElement(v.Key, new XCData(v.Value ?? "")))).ToString(), "text/xml");

    static partial void MapPay(WebApplication app)
    {
        app.MapPost("/pay/{api}", async (string api, HttpRequest request) =>
        {
            string body = await new StreamReader(request.Body).ReadToEndAsync();
            Record("wxpay", api + " " + body);
            // WeChat Pay checks the sign field of each request and signs its answers; this stub
            // does neither.
            var req = XElement.Parse(body).Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
            string no = req.GetValueOrDefault("out_trade_no") ?? "";
            var answer = new Dictionary<string, string> { ["return_code"] = "SUCCESS", ["return_msg"] = "OK", ["mch_id"] = req.GetValueOrDefault("mch_id"), ["out_trade_no"] = no };
            _wxOrders.TryGetValue(no, out var order);
            lock (_wxOrders)
            {
                if (api == "unifiedorder")
                {
                    // Only out_trade_no and total_fee are checked here, while WeChat Pay's
                    // unifiedorder also requires fields such as appid, nonce_str, body,
                    // spbill_create_ip and notify_url.
                    if (string.IsNullOrEmpty(no) || !int.TryParse(req.GetValueOrDefault("total_fee"), out int fee) || fee <= 0)
                        return WxXml(new() { ["return_code"] = "FAIL", ["return_msg"] = "参数错误" });
                    if (order != null && order["trade_state"] != "NOTPAY")
                        return WxXml(new(answer) { ["result_code"] = "FAIL", ["err_code"] = order["trade_state"] == "SUCCESS" ? "ORDERPAID" : "ORDERCLOSED" });
                    order = new() { ["mch_id"] = req.GetValueOrDefault("mch_id"), ["total_fee"] = fee.ToString(), ["trade_state"] = "NOTPAY", ["prepay_id"] = "wx" + Guid.NewGuid().ToString("N") };
                    _wxOrders[no] = order;
                    answer["result_code"] = "SUCCESS";
                    answer["appid"] = "wx-" + order["mch_id"];
                    answer["trade_type"] = req.GetValueOrDefault("trade_type");
                    answer["prepay_id"] = order["prepay_id"];
                    if (req.GetValueOrDefault("trade_type") == "MWEB")
                        answer["mweb_url"] = $"{request.Scheme}://{request.Host}/wxpay/mweb?prepay_id={order["prepay_id"]}";
                    return WxXml(answer);
                }
                if (order == null)
                    return WxXml(new(answer) { ["result_code"] = "FAIL", ["err_code"] = "ORDERNOTEXIST" });
                if (api == "closeorder")
                {
                    if (order["trade_state"] == "SUCCESS")
                        return WxXml(new(answer) { ["result_code"] = "FAIL", ["err_code"] = "ORDERPAID" });
                    order["trade_state"] = "CLOSED";
                    return WxXml(new(answer) { ["result_code"] = "SUCCESS" });
                }
                answer["result_code"] = "SUCCESS";
                answer["trade_state"] = order["trade_state"];
                answer["total_fee"] = order["total_fee"];
                answer["transaction_id"] = order.GetValueOrDefault("transaction_id") ?? "";
                return WxXml(answer);
            }
        });

        app.MapGet("/wxpay/mweb", (string prepay_id) =>
        {
            var order = _wxOrders.FirstOrDefault(o => o.Value["prepay_id"] == prepay_id);
            return order.Key == null ? Results.NotFound()
                : Results.Text($"<html><body>微信支付 {order.Key} ￥{decimal.Parse(order.Value["total_fee"]) / 100:0.00} {order.Value["trade_state"]}</body></html>", "text/html");
        });

        app.MapGet("/wxpay/pay", (string out_trade_no) =>
        {
            lock (_wxOrders)
            {
                if (!_wxOrders.TryGetValue(out_trade_no ?? "", out var order) || order["trade_state"] != "NOTPAY")
                    return Results.Text("FAIL");
                order["trade_state"] = "SUCCESS";
                order["transaction_id"] = "42" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                Record("wxpay", "paid " + out_trade_no + " total_fee=" + order["total_fee"]);
                return Results.Text("SUCCESS");
            }
        });

        app.MapPost("/gateway.do", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            Record("alipay", "gateway " + string.Join("&", form.Select(f => f.Key + "=" + f.Value)));
            var biz = JsonSerializer.Deserialize<Dictionary<string, string>>(form["biz_content"].ToString() is { Length: > 0 } b ? b : "{}");
            string no = biz.GetValueOrDefault("out_trade_no") ?? "";
            // Alipay's gateway checks the request's sign and app_id before it opens a cashier;
            // this stub reads only biz_content and does not check them.
            if (no == "" || !decimal.TryParse(biz.GetValueOrDefault("total_amount"), out decimal amount) || amount <= 0)
                return Results.Text("<html><body>ACQ.INVALID_PARAMETER</body></html>", "text/html");
            lock (_aliTrades)
            {
                if (!_aliTrades.TryGetValue(no, out var trade) || trade["trade_status"] == "WAIT_BUYER_PAY")
                    _aliTrades[no] = new() { ["out_trade_no"] = no, ["total_amount"] = biz["total_amount"], ["app_id"] = form["app_id"], ["return_url"] = form["return_url"], ["trade_status"] = "WAIT_BUYER_PAY" };
            }
            return Results.Text($"<html><body>收银台 {no} ￥{biz["total_amount"]} WAIT_BUYER_PAY</body></html>", "text/html");
        });

        app.MapGet("/alipay/pay", (string out_trade_no) =>
        {
            lock (_aliTrades)
            {
                if (!_aliTrades.TryGetValue(out_trade_no ?? "", out var t) || t["trade_status"] != "WAIT_BUYER_PAY")
                    return Results.Text("FAIL");
                t["trade_status"] = "TRADE_SUCCESS";
                t["trade_no"] = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "22";
                t["seller_id"] = "2088" + t["app_id"];
                // The sign is a random token, not an RSA2 signature over the parameters as Alipay
                // sends it, so only /alipay/verify accepts it.
                t["sign"] = Guid.NewGuid().ToString("N");
                Record("alipay", "paid " + out_trade_no + " total_amount=" + t["total_amount"]);
                var query = new[] { "out_trade_no", "trade_no", "total_amount", "seller_id", "app_id", "sign" }
                    .Select(k => k + "=" + Uri.EscapeDataString(t[k]));
                return Results.Redirect(t["return_url"] + "?method=alipay.trade.wap.pay.return&charset=utf-8&sign_type=RSA2&" + string.Join("&", query));
            }
        });

        app.MapPost("/alipay/verify", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            string no = form["out_trade_no"];
            bool ok;
            lock (_aliTrades)
            {
                ok = _aliTrades.TryGetValue(no ?? "", out var t) && t["trade_status"] == "TRADE_SUCCESS"
                    && new[] { "sign", "trade_no", "total_amount", "seller_id" }.All(k => form[k] == t[k])
                    && form["public_key"] == "alipay-public-key-" + t["app_id"];
            }
            Record("alipay", "verify " + no + " " + ok);
            return Results.Text(ok ? "true" : "false");
        });
    }
}
