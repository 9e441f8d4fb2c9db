// Stand-in for WeChat's web-page OAuth (open.weixin.qq.com/connect/oauth2/authorize and the
// api.weixin.qq.com /sns/oauth2/access_token, /sns/auth, /sns/oauth2/refresh_token calls).
// The WeChat client's own user is told by the request header X-WeChat-OpenId (what the WeChat app
// knows about who is using it); authorize hands that user a one-time code and redirects back, the
// code is exchanged for tokens bound to the OpenId, and the tokens are checked and refreshed.
using System.Collections.Concurrent;

public static partial class Endpoints
{
    private static readonly ConcurrentDictionary<string, string> _oauthCodes = new ConcurrentDictionary<string, string>();
    private static readonly ConcurrentDictionary<string, string> _oauthTokens = new ConcurrentDictionary<string, string>();
    private static readonly ConcurrentDictionary<string, string> _oauthRefresh = new ConcurrentDictionary<string, string>();

    static partial void MapWeChatOAuth(WebApplication app)
    {
        app.MapGet("/connect/oauth2/authorize", (HttpRequest request, string redirect_uri, string state) =>
        {
            string openId = request.Headers["X-WeChat-OpenId"];
            if (string.IsNullOrEmpty(openId) || string.IsNullOrEmpty(redirect_uri))
            {
                return Results.Text("请在微信客户端打开链接");
            }
            var code = Guid.NewGuid().ToString("N");
            _oauthCodes[code] = openId;
            Record("wechat-oauth", "authorize openid=" + openId + " redirect_uri=" + redirect_uri);
            return Results.Redirect(redirect_uri + (redirect_uri.Contains('?') ? "&" : "?") + "code=" + code + "&state=" + state);
        });

        app.MapGet("/sns/oauth2/access_token", (string code) =>
        {
            if (string.IsNullOrEmpty(code) || !_oauthCodes.TryRemove(code, out var openId))
            {
                return Results.Json(new { errcode = 40029, errmsg = "invalid code" });
            }
            var refresh = Guid.NewGuid().ToString("N");
            _oauthRefresh[refresh] = openId;
            return Results.Json(new { access_token = NewOAuthToken(openId), expires_in = 7200, refresh_token = refresh, openid = openId, scope = "snsapi_base" });
        });

        app.MapGet("/sns/auth", (string access_token, string openid) =>
        {
            var valid = !string.IsNullOrEmpty(access_token) && _oauthTokens.TryGetValue(access_token, out var owner) && owner == openid;
            return Results.Json(valid ? new { errcode = 0, errmsg = "ok" } : new { errcode = 40001, errmsg = "invalid access_token" });
        });

        app.MapGet("/sns/oauth2/refresh_token", (string refresh_token) =>
        {
            if (string.IsNullOrEmpty(refresh_token) || !_oauthRefresh.TryGetValue(refresh_token, out var openId))
            {
                return Results.Json(new { errcode = 40030, errmsg = "invalid refresh_token" });
            }
            return Results.Json(new { access_token = NewOAuthToken(openId), expires_in = 7200, refresh_token, openid = openId, scope = "snsapi_base" });
        });
    }

    private static string NewOAuthToken(string openId)
    {
        var token = Guid.NewGuid().ToString("N");
        _oauthTokens[token] = openId;
        return token;
    }
}
