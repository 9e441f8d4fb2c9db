// Stand-in for the outside HTTP services the site calls (WeChat API, SMS gateway, payment
// gateways): one small web app on 127.0.0.1:8090. It answers from the request and from what it was
// given before, and appends every message it receives to .run/outside.log. Each service maps its
// own endpoints in its own file (a part of Endpoints).
var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.WebHost.UseUrls(args.Length > 0 ? args[0] : "http://127.0.0.1:8090");
var app = builder.Build();
Endpoints.Log = args.Length > 1 ? args[1] : "outside.log";
Endpoints.MapAll(app);
app.Run();

public static partial class Endpoints
{
    public static string Log;

    private static readonly object _lock = new object();

    /// <summary>Appends one received message to the log.</summary>
    public static void Record(string service, string message)
    {
        lock (_lock)
        {
            File.AppendAllText(Log, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + service + " " + message.Replace("\n", " ") + "\n");
        }
    }

    public static void MapAll(WebApplication app)
    {
        MapSms(app);
        MapWeChat(app);
        MapPay(app);
        MapPurity(app);
        MapWeChatOAuth(app);
    }

    static partial void MapSms(WebApplication app);
    static partial void MapWeChat(WebApplication app);
    static partial void MapPay(WebApplication app);
    static partial void MapPurity(WebApplication app);
    static partial void MapWeChatOAuth(WebApplication app);
}
