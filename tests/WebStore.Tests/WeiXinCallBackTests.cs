/*
 * Plays WeChat's server against the site. It posts the XML pushes WeChat would send to the two
 * callback URLs and checks the XML replies, and it registers users and news on the WeChat API at a
 * fixed local address. Side effects are checked in three ways: rows read with Site.Scalar, the
 * outgoing calls recorded in outside.log, and the JSON or text answers of the tool endpoints.
 * Tests that need known members or scenes load the t10-wechat data set first, and the others use
 * fresh open ids.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>WeChat: the callback handler and the official-account tools (issue 10). The test plays WeChat's server.</summary>
    public class WeiXinCallBackTests
    {
        private const string WeChatApi = "http://127.0.0.1:8090";
        private readonly Site _site = new Site();
        private static readonly HttpClient WeChat = new HttpClient { BaseAddress = new Uri(WeChatApi) };

        /// <summary>
        /// Each call gives a new 16-character open id, "oT10" plus 12 hex digits of a GUID, so rows
        /// left by other tests or runs are not read back.
        /// </summary>
        private static string NewOpenId() => "oT10" + Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// Reads the whole file, five folders above the test binaries, on every access. The log
        /// keeps growing across tests, so the assertions look for contained text or compare counts.
        /// </summary>
        private static string OutsideLog =>
            File.ReadAllText(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../.run/outside.log")));

        /// <summary>Posts a WeChat push (the XML WeChat's server sends) to the callback URL.</summary>
        private async Task<string> Push(string openId, string msgType, string inner, string url = "/WeiXinCallBack/WXCallBack")
        {
            var xml = "<xml><ToUserName><![CDATA[gh_T10]]></ToUserName><FromUserName><![CDATA[" + openId + "]]></FromUserName>"
                + "<CreateTime>1700000000</CreateTime><MsgType><![CDATA[" + msgType + "]]></MsgType>" + inner + "</xml>";
            // The timestamp and nonce are fixed query values. The 200 check runs for every push,
            // so messages the site ignores must still answer OK.
            var response = await _site.Http.PostAsync(url + "?timestamp=1&nonce=2", new StringContent(xml, Encoding.UTF8, "text/xml"));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Text messages go to WXCallBack_Token and events go to the default WXCallBack. Every text
        /// carries the same MsgId, 109.
        /// </summary>
        private Task<string> Text(string openId, string content) =>
            Push(openId, "text", "<Content><![CDATA[" + content + "]]></Content><MsgId>109</MsgId>", "/WeiXinCallBack/WXCallBack_Token");

        private Task<string> Event(string openId, string name, string key) =>
            Push(openId, "event", "<Event><![CDATA[" + name + "]]></Event><EventKey><![CDATA[" + key + "]]></EventKey>");

        /// <summary>Tells WeChat (the stand-in) about one of its users.</summary>
        private static async Task GiveUser(string openId, string nickname)
        {
            // Registers a subscribed user with the given nickname. The avatar URL embeds the open
            // id, and remark and unionid are empty.
            var user = JsonSerializer.Serialize(new { subscribe = 1, openid = openId, nickname, sex = 2, city = "杭州", province = "浙江", country = "中国", headimgurl = "http://img.example/" + openId + ".png", subscribe_time = 1700000000, remark = "", unionid = "" });
            (await WeChat.PostAsync("/stand-in/wechat/user", new StringContent(user))).EnsureSuccessStatusCode();
        }

        private static async Task<object> WaitFor(string database, string sql, params (string, object)[] args)
        {
            // Polls up to 50 times with 200 ms between tries, about ten seconds in all. It returns
            // null if the query keeps yielding null or DBNull, so a row written after the reply is
            // still seen.
            for (int i = 0; i < 50; i++)
            {
                var value = Site.Scalar(database, sql, args);
                if (value != null && value != DBNull.Value) return value;
                await Task.Delay(200);
            }
            return null;
        }

        [Fact]
        public async Task Subscribe_stores_the_users_info_and_unsubscribe_stores_zero()
        {
            var openId = NewOpenId();
            await GiveUser(openId, "T10关注者");
            var reply = await Event(openId, "subscribe", "");
            Assert.Contains("欢迎您的到来", reply);
            Assert.Contains("<ToUserName><![CDATA[" + openId + "]]></ToUserName>", reply);
            // The stored row must carry the nickname registered through GiveUser with Subscribe 1.
            // Unsubscribing then gets an empty reply and leaves Subscribe 0.
            Assert.Equal("T10关注者", await WaitFor("chembook", "SELECT NickName FROM WeiXinUserStore WHERE CBOpenID=@o AND Subscribe=1", ("@o", openId)));
            Assert.Equal("", await Event(openId, "unsubscribe", ""));
            Assert.NotNull(await WaitFor("chembook", "SELECT CBOpenID FROM WeiXinUserStore WHERE CBOpenID=@o AND Subscribe=0", ("@o", openId)));
        }

        [Fact]
        public async Task Text_keywords_get_their_replies_and_TDBJ_unsubscribes_quote_notices()
        {
            var openId = NewOpenId();
            Assert.Contains("有什么事吗", await Text(openId, "有事"));
            Assert.Contains("http://forms.portal.example/apply", await Text(openId, "我要报名"));
            Assert.Contains("400-000-0000", await Text(openId, "联系方式"));
            Assert.Matches(new Regex("验证码是：\\d{6}"), await Text(openId, "验证码"));
            Assert.Contains("已成功退订报价提醒消息", await Text(openId, "tdbj"));
            // Sending tdbj must leave this open id's telvalio row for MsgType 1 with Subscribe 0.
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("telvalio", "SELECT Subscribe FROM WeiXinSubscribeMsg WHERE OpenID=@o AND MsgType=1", ("@o", openId))));
        }

        [Fact]
        public async Task Text_outside_working_hours_gets_the_after_hours_reply()
        {
            var now = DateTime.Now;
            // Mirrors the after-hours rule with the local clock: Monday to Friday, before 8:30 or
            // after 17:30. Tuesday at 18:00 gives true, Tuesday at 12:00 false, and any time on a
            // Saturday or Sunday false.
            bool afterHours = now.DayOfWeek != DayOfWeek.Saturday && now.DayOfWeek != DayOfWeek.Sunday
                && (now.TimeOfDay > new TimeSpan(17, 30, 0) || now.TimeOfDay < new TimeSpan(8, 30, 0));
            var reply = await Text(NewOpenId(), "T10 hello");
            Assert.Equal(afterHours, reply.Contains("产品推广、查询、订购请拨打400-000-0000"));
            // Within working hours, a text with no keyword gets an empty reply.
            if (!afterHours) Assert.Equal("", reply);
        }

        [Fact]
        public async Task Scan_scenes_bind_the_member_send_the_template_and_give_codes()
        {
            Site.Load("telvalio", "t10-wechat");
            var openId = NewOpenId();
            // Scene 109001 binds the loaded member T10buyer to the scanning open id, and the reply
            // says so.
            Assert.Contains("微信已绑定账号T10buyer", await Event(openId, "SCAN", "109001"));
            Assert.Equal(openId, Site.Scalar("telvalio", "SELECT OpenID FROM TelvaLioUser WHERE user_name='T10buyer'"));

            var buyer = NewOpenId();
            // Scene 109002 rebinds the same member to a second open id and replies with nothing.
            // Instead it sends a template message to that id, which shows in outside.log with the
            // product name and CAS number.
            Assert.Equal("", await Event(buyer, "SCAN", "109002"));
            Assert.Equal(buyer, Site.Scalar("telvalio", "SELECT OpenID FROM TelvaLioUser WHERE user_name='T10buyer'"));
            Assert.Contains("template/send {\"touser\":\"" + buyer + "\"", OutsideLog);
            Assert.Contains("您询价的产品T10丙酮，67-64-1已经提交成功", OutsideLog);

            Assert.Contains("ZenmeTro抽奖活动开始啦", await Event(openId, "SCAN", "109003"));
            Assert.Matches(new Regex("<Content><!\\[CDATA\\[感谢关注！验证码是：\\d{6}"), await Event(openId, "SCAN", "109004"));
            Assert.Matches(new Regex("<Content><!\\[CDATA\\[验证码是：\\d{6}"), await Event(openId, "SCAN", "109005"));
        }

        [Fact]
        public async Task Subscribe_through_a_lottery_scene_records_the_scan()
        {
            Site.Load("telvalio", "t10-wechat");
            var openId = NewOpenId();
            await GiveUser(openId, "T10抽奖");
            // Subscribing through a QR code sends the EventKey with the qrscene_ prefix. The reply
            // for scene 109003 follows, and exactly one scan row is stored for it.
            Assert.Contains("ZenmeTro抽奖活动开始啦", await Event(openId, "subscribe", "qrscene_109003"));
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("telvalio", "SELECT COUNT(*) FROM WeiXinActivitySceneRQCode WHERE SceneID='109003' AND OpenID=@o", ("@o", openId))));
        }

        [Fact]
        public async Task Scene_of_a_missing_member_or_unknown_scene_and_xml_without_MsgType_get_their_answers()
        {
            Site.Load("telvalio", "t10-wechat");
            var openId = NewOpenId();
            // Scene 109006 names a member that does not exist and gets a failure text. Scene
            // 109999 is unknown and gets an empty reply.
            Assert.Contains("绑定微信失败,用户不存在", await Event(openId, "SCAN", "109006"));
            Assert.Equal("", await Event(openId, "SCAN", "109999"));
            // These posts bypass Push, so their status codes are not asserted. A message without
            // MsgType and a body that is not XML both get an empty reply.
            var response = await _site.Http.PostAsync("/WeiXinCallBack/WXCallBack", new StringContent("<xml><ToUserName>gh_T10</ToUserName><Content>有事</Content></xml>"));
            Assert.Equal("", await response.Content.ReadAsStringAsync());
            response = await _site.Http.PostAsync("/WeiXinCallBack/WXCallBack_Token", new StringContent("not xml"));
            Assert.Equal("", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task Access_token_and_jsapi_ticket_are_fetched_and_cached()
        {
            var (_, body) = await _site.Get("/WeiXinCallBack/GetAccessToken");
            var token = JsonDocument.Parse(body).RootElement;
            Assert.False(string.IsNullOrEmpty(token.GetProperty("accessToken").GetString()));
            (_, body) = await _site.Get("/WeiXinCallBack/GetAccessToken");
            // The second call must return the same token, so the token is cached rather than
            // fetched again. The ticket endpoint also answers in an accessToken property.
            Assert.Equal(token.GetProperty("accessToken").GetString(), JsonDocument.Parse(body).RootElement.GetProperty("accessToken").GetString());
            (_, body) = await _site.Get("/WeiXinCallBack/GetJsApiTicket");
            Assert.False(string.IsNullOrEmpty(JsonDocument.Parse(body).RootElement.GetProperty("accessToken").GetString()));
        }

        [Fact]
        public async Task Menu_is_created_and_deleted()
        {
            var (_, body) = await _site.Get("/WeiXinCallBack/WXCallCreateMenu");
            // The answer echoes a menu with three top-level buttons, and the log shows the JSON
            // sent to menu/create.
            Assert.Equal(3, JsonDocument.Parse(body).RootElement.GetProperty("button").GetArrayLength());
            Assert.Contains("menu/create {\"button\":[{\"sub_button\":[{\"type\":\"view\",\"name\":\"试剂商城\"", OutsideLog);
            // Counts the existing menu/delete entries first, since the log also holds those of
            // earlier tests and runs.
            var deletes = Regex.Matches(OutsideLog, "menu/delete").Count;
            (_, body) = await _site.Get("/WeiXinCallBack/WXCallDeleteMenu");
            Assert.Equal("已删除", body);
            Assert.True(Regex.Matches(OutsideLog, "menu/delete").Count > deletes);
        }

        [Fact]
        public async Task Permanent_news_material_is_pulled_and_stored()
        {
            Site.Load("telvalio", "t10-wechat");
            // The test takes a token directly from the API and adds a news item with a random
            // title, which the site must then pull and store with its author.
            var token = JsonDocument.Parse(await WeChat.GetStringAsync("/cgi-bin/token?grant_type=client_credential&appid=T10&secret=T10")).RootElement.GetProperty("access_token").GetString();
            var title = "T10图文" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var news = JsonSerializer.Serialize(new { articles = new[] { new { title, thumb_media_id = "T10thumb", author = "T10作者", digest = "摘要", show_cover_pic = "1", content = "<p>正文</p>", content_source_url = "http://src.example/t10", url = "http://mp.example/t10" } } });
            (await WeChat.PostAsync("/cgi-bin/material/add_news?access_token=" + token, new StringContent(news))).EnsureSuccessStatusCode();
            var (_, body) = await _site.Get("/WeiXinCallBack/WXCallPullSourceMaterial?start=0");
            Assert.Contains(title, body);
            Assert.Equal("T10作者", Site.Scalar("chembook", "SELECT d.Author FROM WeiXin_ForeverSourceMaterialDetails d JOIN WeiXin_ForeverSourceMaterial m ON m.MediaId=d.MediaId WHERE d.Title=@t LIMIT 1", ("@t", title)));
        }

        [Fact]
        public async Task QR_codes_are_created_from_the_scene()
        {
            // An integer scene with expire_seconds asks for a temporary QR_SCENE code. A string
            // scene goes through QR_LIMIT_STR_SCENE, and with no sceneId the answer holds an
            // errcode.
            var (_, ticket) = await _site.Get("/WeiXinCallBack/WXCallCreateQRCodeByScene?sceneId=109007&expire_seconds=600");
            Assert.DoesNotContain("errcode", ticket);
            Assert.Contains("qrcode/create QR_SCENE scene=109007", OutsideLog);
            (_, ticket) = await _site.Get("/WeiXinCallBack/WXCallCreateQRCodeBySceneLimit?sceneId=T10scene");
            Assert.DoesNotContain("errcode", ticket);
            Assert.Contains("qrcode/create QR_LIMIT_STR_SCENE scene=T10scene", OutsideLog);
            var (_, answer) = await _site.Get("/WeiXinCallBack/WXCallCreateQRCodeBySceneLimit");
            Assert.Contains("errcode", answer);
        }

        [Fact]
        public async Task User_sync_fetches_every_stored_user_again()
        {
            Site.Load("telvalio", "t10-wechat");
            await GiveUser("oT10stored1", "T10新昵称");
            // oT10stored1 comes from the loaded data set. After its nickname changes at the API,
            // the sync must fetch it again, overwrite the stored nickname and answer 完成!.
            var (_, body) = await _site.Get("/WeiXinCallBack/GetWXUserInfo");
            Assert.Equal("完成!", body);
            Assert.Equal("T10新昵称", Site.Scalar("chembook", "SELECT NickName FROM WeiXinUserStore WHERE CBOpenID='oT10stored1'"));
        }
    }
}
