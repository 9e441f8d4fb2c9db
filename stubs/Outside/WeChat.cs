// Stand-in for the WeChat official-account API (api.weixin.qq.com/cgi-bin/...): access token, JS-API
// ticket, user info, menu, permanent news material, QR-code tickets, template messages and media.
// It knows only what it was given: followers posted to /stand-in/wechat/user (what WeChat knows of
// its own users), news added with material/add_news, images uploaded with media/upload. Every call
// needs a token it issued; menus, QR tickets and template messages are kept or logged.
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

public static partial class Endpoints
{
    private static readonly ConcurrentDictionary<string, DateTime> _wxTokens = new ConcurrentDictionary<string, DateTime>();
    private static readonly ConcurrentDictionary<string, JsonObject> _wxUsers = new ConcurrentDictionary<string, JsonObject>();
    private static readonly List<JsonObject> _wxNews = new List<JsonObject>();
    private static readonly ConcurrentDictionary<string, (string Type, byte[] Data)> _wxMedia = new ConcurrentDictionary<string, (string, byte[])>();
    private static readonly ConcurrentDictionary<string, string> _wxQrTickets = new ConcurrentDictionary<string, string>();
    private static string _wxMenu;
    // JSON answers are written chunked: Mono's HttpWebRequest keeps a connection whose fixed-length
    // body was read but not closed, and the site reads WeChat's answers without closing them
    private static readonly JsonSerializerOptions _wxJson = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private static IResult WxError(int code, string msg) => Results.Json(new { errcode = code, errmsg = msg });

    private static bool WxToken(string token) => !string.IsNullOrEmpty(token) && _wxTokens.TryGetValue(token, out var until) && until > DateTime.Now;

    private static async Task<string> WxBody(HttpRequest request) => await new StreamReader(request.Body, Encoding.UTF8).ReadToEndAsync();

    static partial void MapWeChat(WebApplication app)
    {
        app.MapGet("/cgi-bin/token", (string grant_type, string appid, string secret) =>
        {
            // Any non-empty appid and secret get a token here, and the token works for every app;
            // WeChat checks that the appid and secret belong together.
            if (grant_type != "client_credential" || string.IsNullOrEmpty(appid) || string.IsNullOrEmpty(secret))
                return WxError(40002, "invalid grant_type");
            var token = Guid.NewGuid().ToString("N");
            _wxTokens[token] = DateTime.Now.AddSeconds(7200);
            Record("wechat", "token appid=" + appid);
            return Results.Json(new { access_token = token, expires_in = 7200 });
        });

        app.MapGet("/cgi-bin/ticket/getticket", (string access_token, string type) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            if (type != "jsapi") return WxError(40097, "invalid args");
            var ticket = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
            return Results.Json(new { errcode = 0, errmsg = "ok", ticket, expires_in = 7200 });
        });

        // What WeChat knows of a follower (the test, playing WeChat, tells it before the user subscribes)
        app.MapPost("/stand-in/wechat/user", async (HttpRequest request) =>
        {
            var user = JsonNode.Parse(await WxBody(request)) as JsonObject;
            var openid = user?["openid"]?.ToString();
            if (string.IsNullOrEmpty(openid)) return WxError(40003, "invalid openid");
            _wxUsers[openid] = user;
            return Results.Json(new { errcode = 0, errmsg = "ok" });
        });

        app.MapGet("/cgi-bin/user/info", (string access_token, string openid) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            // Any openid that was not posted before gets 40003 here; for an openid of the
            // account's own user who does not follow it, WeChat answers subscribe 0 instead.
            if (string.IsNullOrEmpty(openid) || !_wxUsers.TryGetValue(openid, out var user)) return WxError(40003, "invalid openid");
            return Results.Json(user, _wxJson);
        });

        app.MapPost("/cgi-bin/menu/create", async (HttpRequest request, string access_token) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            var body = await WxBody(request);
            var buttons = (JsonNode.Parse(body) as JsonObject)?["button"] as JsonArray;
            // Only the count of top-level buttons is checked; WeChat also limits each button to 5
            // sub_button entries and checks names and types.
            if (buttons == null || buttons.Count == 0 || buttons.Count > 3) return WxError(40016, "invalid button size");
            _wxMenu = body;
            Record("wechat", "menu/create " + body);
            return WxError(0, "ok");
        });

        app.MapGet("/cgi-bin/menu/get", (string access_token) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            if (_wxMenu == null) return WxError(46003, "menu no exist");
            return Results.Json(new JsonObject { ["menu"] = JsonNode.Parse(_wxMenu) }, _wxJson);
        });

        app.MapGet("/cgi-bin/menu/delete", (string access_token) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            _wxMenu = null;
            Record("wechat", "menu/delete");
            return WxError(0, "ok");
        });

        app.MapPost("/cgi-bin/material/add_news", async (HttpRequest request, string access_token) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            var articles = (JsonNode.Parse(await WxBody(request)) as JsonObject)?["articles"] as JsonArray;
            if (articles == null || articles.Count == 0) return WxError(40007, "invalid media_id");
            var mediaId = Guid.NewGuid().ToString("N");
            lock (_wxNews)
            {
                _wxNews.Insert(0, new JsonObject
                {
                    ["media_id"] = mediaId,
                    ["content"] = new JsonObject { ["news_item"] = articles.DeepClone() },
                    ["update_time"] = DateTimeOffset.Now.ToUnixTimeSeconds().ToString()
                });
            }
            return Results.Json(new { media_id = mediaId });
        });

        app.MapPost("/cgi-bin/material/batchget_material", async (HttpRequest request, string access_token) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            var query = JsonNode.Parse(await WxBody(request)) as JsonObject;
            if (query?["type"]?.ToString() != "news") return WxError(40004, "invalid media type");
            int offset = (int)query["offset"], count = Math.Min((int)query["count"], 20);
            JsonArray items;
            int total;
            lock (_wxNews)
            {
                total = _wxNews.Count;
                items = new JsonArray(_wxNews.Skip(offset).Take(count).Select(n => (JsonNode)n.DeepClone()).ToArray());
            }
            var result = new JsonObject { ["total_count"] = total, ["item_count"] = items.Count, ["item"] = items };
            return Results.Json(result, _wxJson);
        });

        app.MapPost("/cgi-bin/qrcode/create", async (HttpRequest request, string access_token) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            var body = JsonNode.Parse(await WxBody(request)) as JsonObject;
            var action = body?["action_name"]?.ToString();
            var scene = body?["action_info"]?["scene"];
            // Only QR_SCENE and QR_LIMIT_STR_SCENE are accepted; WeChat also issues QR_STR_SCENE
            // and QR_LIMIT_SCENE codes, which get 40053 here.
            string sceneValue = action == "QR_SCENE" ? scene?["scene_id"]?.ToString()
                : action == "QR_LIMIT_STR_SCENE" ? scene?["scene_str"]?.ToString() : null;
            if (string.IsNullOrEmpty(sceneValue)) return WxError(40053, "invalid action info");
            var ticket = Convert.ToBase64String(Encoding.UTF8.GetBytes(action + ":" + sceneValue + ":" + Guid.NewGuid().ToString("N")));
            _wxQrTickets[ticket] = sceneValue;
            Record("wechat", "qrcode/create " + action + " scene=" + sceneValue);
            if (action == "QR_SCENE")
                return Results.Json(new { ticket, expire_seconds = (int?)body["expire_seconds"] ?? 60, url = "http://weixin.qq.com/q/" + sceneValue });
            return Results.Json(new { ticket, url = "http://weixin.qq.com/q/" + sceneValue });
        });

        app.MapPost("/cgi-bin/message/template/send", async (HttpRequest request, string access_token) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            var body = await WxBody(request);
            var message = JsonNode.Parse(body) as JsonObject;
            // Only the presence of touser and template_id is checked; WeChat also rejects a user
            // who does not follow the account and a template the account does not have.
            if (string.IsNullOrEmpty(message?["touser"]?.ToString())) return WxError(40003, "invalid openid");
            if (string.IsNullOrEmpty(message["template_id"]?.ToString())) return WxError(40037, "invalid template_id");
            Record("wechat", "template/send " + body);
            return Results.Json(new { errcode = 0, errmsg = "ok", msgid = DateTime.Now.Ticks });
        });

        app.MapPost("/cgi-bin/media/upload", async (HttpRequest request, string access_token, string type) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            // type is echoed back without a check, and the file size is not limited. WeChat
            // rejects unknown types and files that are too large, and it drops temporary media
            // after three days, while this stub keeps them.
            var file = request.HasFormContentType ? (await request.ReadFormAsync()).Files["media"] : null;
            if (file == null) return WxError(41005, "media data missing");
            var ms = new MemoryStream();
            await file.CopyToAsync(ms);
            var mediaId = Guid.NewGuid().ToString("N");
            _wxMedia[mediaId] = (file.ContentType ?? "image/jpeg", ms.ToArray());
            return Results.Json(new { type, media_id = mediaId, created_at = DateTimeOffset.Now.ToUnixTimeSeconds() });
        });

        app.MapGet("/cgi-bin/media/get", (string access_token, string media_id) =>
        {
            if (!WxToken(access_token)) return WxError(40001, "invalid credential");
            if (string.IsNullOrEmpty(media_id) || !_wxMedia.TryGetValue(media_id, out var media)) return WxError(40007, "invalid media_id");
            return Results.Bytes(media.Data, media.Type);
        });
    }
}
