// Stand-in for the SMS gateways the site sends verification codes through (ChuangRui and JiXingTong
// channels of Tools.SendSMS): POST /sms/{gateway} with form fields mobile and content. Each message
// is recorded in the log (so a test can read the code) and answered as the gateways do: "成功" when
// sent, "手机号码超频" after 5 messages to one mobile within a minute (each gateway counts its own), an error for a bad number.
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

public static partial class Endpoints
{
    private static readonly ConcurrentDictionary<string, List<DateTime>> _smsSent = new ConcurrentDictionary<string, List<DateTime>>();

    static partial void MapSms(WebApplication app)
    {
        app.MapPost("/sms/{gateway}", async (string gateway, HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            string mobile = form["mobile"], content = form["content"];
            if (string.IsNullOrEmpty(mobile) || !Regex.IsMatch(mobile, @"^\d{8,20}$") || string.IsNullOrEmpty(content))
            {
                return Results.Text("失败:手机号码或内容错误");
            }
            var sent = _smsSent.GetOrAdd(gateway + ":" + mobile, _ => new List<DateTime>());
            lock (sent)
            {
                sent.RemoveAll(t => t < DateTime.Now.AddMinutes(-1));
                if (sent.Count >= 5)
                {
                    return Results.Text("失败:手机号码超频");
                }
                sent.Add(DateTime.Now);
            }
            Record("sms", gateway + " mobile=" + mobile + " content=" + content);
            return Results.Text("成功");
        });
    }
}
