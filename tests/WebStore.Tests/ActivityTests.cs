/*
 * End-to-end tests for the site's WeChat campaign pages, driven over HTTP and checked against the
 * telvalio database. Each test first logs a simulated WeChat user in with WeChat(openId), which
 * walks the OAuth redirect chain hop by hop. It then calls the campaign pages through Site
 * helpers, and Location reads the target of a single 302. Int and Site.Scalar then read the rows
 * the request should or should not have changed. The constructor reloads the seed data before
 * every test, so tests that claim prizes or use chances do not affect one another.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>WeChat campaigns (issue 11): gate pages, scratch card, Expo, likes, registration, supplier votes and the lucky wheel.
    /// The campaign windows are past, so where the code checks a window the answer is the one for after the end.</summary>
    public class ActivityTests
    {
        /// <summary>
        /// Redirects are not followed, so each OAuth hop can be inspected. This one client is
        /// shared by every test and used only for requests to the WeChat host, which carry the
        /// X-WeChat-OpenId header and none of the site's cookies.
        /// </summary>
        private static readonly HttpClient WeChatApp = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        /// <summary>
        /// xUnit builds a new instance per test, so this reload runs before each test. The users
        /// set is loaded before the campaign set.
        /// </summary>
        public ActivityTests()
        {
            Site.Load("telvalio", "users");
            Site.Load("telvalio", "t11-activity");
        }

        /// <summary>A browser inside WeChat whose user is openId: it goes through the OAuth login once (the wxOAuth2 cookie stays).</summary>
        private static async Task<Site> WeChat(string openId)
        {
            // A fresh Site per call gives each simulated user its own cookie jar, which keeps the
            // login cookie for later requests.
            var site = new Site();
            site.Http.DefaultRequestHeaders.UserAgent.Clear();
            // The MicroMessenger token makes the server treat the client as the WeChat browser. A
            // plain Site gets the open-in-WeChat answers shown in the gate test instead.
            site.Http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Linux; Android 12) MicroMessenger/8.0.40");
            var url = "/Activity/Subscribe";
            // Up to ten hops are allowed, and the loop ends at the first 200. Every other answer
            // is expected to carry a Location header.
            for (var hop = 0; hop < 10; hop++)
            {
                HttpResponseMessage response;
                // Absolute URLs on the WeChat host go through WeChatApp with the openId header,
                // which names the user to log in. Every other URL, relative or absolute, goes
                // through the site's client so its cookies are set.
                if (url.StartsWith("http://127.0.0.1:8090"))
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, url);
                    request.Headers.Add("X-WeChat-OpenId", openId);
                    response = await WeChatApp.SendAsync(request);
                }
                else response = await site.Http.GetAsync(url);
                if (response.StatusCode == HttpStatusCode.OK) return site;
                // OriginalString keeps a relative target relative, so the next GetAsync resolves
                // it against the site's base address.
                url = response.Headers.Location.OriginalString;
            }
            throw new InvalidOperationException("WeChat login of " + openId + " did not end");
        }

        private static async Task<string> Location(Site site, string url, bool post = false)
        {
            // With post set, the request sends an empty form body. Either way the answer must be
            // exactly 302, and its raw Location is returned for comparison.
            var response = post ? await site.Http.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string>())) : await site.Http.GetAsync(url);
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            return response.Headers.Location.OriginalString;
        }

        /// <summary>
        /// Reads one scalar from the named database and converts it to int for the count and flag
        /// checks.
        /// </summary>
        private static int Int(string database, string sql) => Convert.ToInt32(Site.Scalar(database, sql));

        [Fact]
        public async Task Gate_pages_and_visitors_outside_WeChat_or_not_following()
        {
            // Outside WeChat the Subscribe gate renders a page rather than redirecting.
            var (_, body) = await new Site().Get("/Activity/Subscribe");
            Assert.Contains("请先关注我们的微信公众号", body);
            (_, body) = await new Site().Get("/Activity/Sign?ReturnUrl=/Activity/Scratch");
            Assert.Contains("action=\"/Account/Sign\"", body);
            Assert.Contains("href=\"/Activity/Scratch\"", body);
            Assert.Equal("/Activity/Subscribe", await Location(new Site(), "/Activity/Scratch"));
            // The user is logged in through WeChat but is still sent to Subscribe. oT11gone is the
            // user the lucky-draw test reports as no longer subscribed.
            Assert.Equal("/Activity/Subscribe", await Location(await WeChat("oT11gone"), "/Activity/Scratch"));
            (_, body) = await new Site().Get("/CollectZan");
            Assert.Contains("请在微信中打开", body);
        }

        [Fact]
        public async Task Scratch_card_page_shows_chances_prize_users_and_my_prizes()
        {
            var wechat = await WeChat("oT11scratch");
            var (_, body) = await wechat.Get("/Activity/Scratch");
            // The seeded user starts with one chance. The page lists the seeded winner, the user's
            // own level-3 prize and the share offer.
            Assert.Contains("<span class=\"count\">1</span>", body);
            Assert.Contains("T11刮卡人 三等奖 定制笔记本", body);
            Assert.Contains("等级 3", body);
            Assert.Contains("分享得一次机会", body);
            (_, body) = await wechat.Get("/Activity/Scratch/Rule");
            Assert.Contains("活动规则", body);
        }

        [Fact]
        public async Task Scratching_uses_a_chance_and_sharing_gives_one_more_once()
        {
            var wechat = await WeChat("oT11scratch");
            await wechat.Get("/Activity/Scratch");
            // StartScratch answers the drawn level as plain text, where "0" means no prize.
            var (_, level) = await wechat.Post("/Activity/Scratch/StartScratch");
            // A non-zero level must add exactly one phase-1 prize row at that level, apart from
            // the seeded 119001. For example, a draw of "2" needs one Level=2 row. A "0" draw must
            // add none. int.Parse also keeps anything but a number out of the SQL.
            Assert.Equal(level == "0" ? 0 : 1, Int("telvalio", "SELECT COUNT(*) FROM WeiXinActivityScratchPrize WHERE OpenID='oT11scratch' AND Phase=1 AND Level=" + int.Parse(level) + " AND PrizeID<>119001"));
            // The single chance is used up, so a second scratch answers -1.
            Assert.Equal("-1", (await wechat.Post("/Activity/Scratch/StartScratch")).Body);
            Assert.Equal("success", (await wechat.Post("/Activity/Scratch/ShareSuccess")).Body);
            Assert.Equal("success", (await wechat.Post("/Activity/Scratch/ShareSuccess")).Body);
            // Both shares answer success, but the count goes only from 0 back to 1. The share
            // bonus is granted once, and IsShare is set.
            Assert.Equal(1, Int("telvalio", "SELECT ScratchCount FROM WeiXinActivityScratch WHERE OpenID='oT11scratch' AND IsShare=1"));
        }

        [Fact]
        public async Task Scratch_prizes_are_listed_and_received()
        {
            var wechat = await WeChat("oT11scratch");
            var (_, body) = await wechat.Get("/Activity/Scratch/ReceivePrize");
            // The seeded prize is shown as unclaimed with its id. Posting that id in ids marks the
            // row's Receive flag as 1.
            Assert.Contains("三等奖 定制笔记本 未领取 (#119001)", body);
            Assert.Equal("success", (await wechat.Post("/Activity/Scratch/ReceivePrize", ("ids", "119001"))).Body);
            Assert.Equal(1, Int("telvalio", "SELECT Receive FROM WeiXinActivityScratchPrize WHERE PrizeID=119001"));
        }

        [Fact]
        public async Task Expo_2019_after_its_window_scans_nothing_and_shows_cards()
        {
            var wechat = await WeChat("oT11expo");
            // A scan after the window reports failure and still renders the exhibitor and the
            // user's cards.
            var (_, body) = await wechat.Get("/Expo/2019/119001");
            Assert.Contains("活动已结束", body);
            Assert.Contains("扫码 119001: 未成功", body);
            Assert.Contains("T11展商化工", body);
            // The body is split so this check only sees the text between the pending-card heading
            // and the received-card heading. The next check only sees the text after the
            // received-card heading.
            Assert.Contains("<li>福卡 福</li>", body.Split("待领取")[1].Split("已领取")[0]);
            Assert.Contains("<li>福卡 禄</li>", body.Split("<h2>已领取")[1]);
            // The seeded scan row is still the only one, so the late scan stored nothing.
            Assert.Equal(1, Int("telvalio", "SELECT COUNT(*) FROM WeiXinActivityExpoScan WHERE OpenID='oT11expo'"));
            (_, body) = await wechat.Get("/Expo/2020");
            Assert.Contains("本届展会活动暂未开放", body);
            (_, body) = await new Site().Get("/Expo");
            Assert.Contains("请在微信中打开", body);
        }

        [Fact]
        public async Task Expo_cards_are_all_received()
        {
            var wechat = await WeChat("oT11expo");
            var (_, body) = await wechat.Get("/ExpoReceive/2019");
            Assert.Contains("<li>福卡 禄</li>", body);
            Assert.DoesNotContain("福卡 福", body);
            // Expo cards live in the same prize table as scratch prizes. After the receive-all
            // call for activity 3, none of the user's rows are left with Receive=0.
            Assert.Equal("success", (await wechat.Post("/Activity/Expo/RecievePrizeAll", ("activityId", "3"))).Body);
            Assert.Equal(0, Int("telvalio", "SELECT COUNT(*) FROM WeiXinActivityScratchPrize WHERE OpenID='oT11expo' AND Receive=0"));
        }

        [Fact]
        public async Task Likes_campaign_lists_comments_and_answers_ended_to_likes_and_comments()
        {
            var wechat = await WeChat("oT11zan");
            var (_, body) = await wechat.Get("/CollectZan");
            Assert.Contains("活动已结束", body);
            Assert.Contains("<b>T11点赞人</b> T11评论甲", body);
            // The seeded comments show 3 and 1 likes, and the one this user already liked is
            // marked.
            Assert.Contains("赞 3<", body);
            Assert.Contains("赞 1 (已赞)", body);
            // After the end, liking answers error -1 and the like count stays at 3.
            Assert.Equal("{\"error\":-1,\"msg\":\"活动已结束\"}", (await wechat.Post("/Activity/CollectZan/Zan", ("commentid", "119001"))).Body);
            Assert.Equal(3, Int("telvalio", "SELECT Zan FROM WeiXinActivityCollectZanComment WHERE ID=119001"));
            Assert.Equal("{\"error\":-1,\"msg\":\"活动已结束\"}", (await wechat.Post("/Activity/CollectZan/Comment", ("content", "T11新评论"), ("img", ""))).Body);
            // The rejected comment adds no row, so only the two seeded comments remain.
            Assert.Equal(2, Int("telvalio", "SELECT COUNT(*) FROM WeiXinActivityCollectZanComment WHERE OpenID LIKE 'oT11%'"));
            // Blank content is rejected with error 0 and its own message, even though the campaign
            // has ended. The content check therefore runs before the end-of-campaign check.
            Assert.Equal("{\"error\":0,\"msg\":\"请填写评论\"}", (await wechat.Post("/Activity/CollectZan/Comment", ("content", " "), ("img", ""))).Body);
            // Outside WeChat, both actions answer error -2 before anything else is checked.
            Assert.Equal("{\"error\":-2,\"msg\":\"请在微信中打开\"}", (await new Site().Post("/Activity/CollectZan/Zan", ("commentid", "119001"))).Body);
            Assert.Equal("{\"error\":-2,\"msg\":\"请在微信中打开\"}", (await new Site().Post("/Activity/CollectZan/Comment", ("content", "T11"), ("img", ""))).Body);
        }

        [Fact]
        public async Task Registration_with_an_SMS_code_binds_the_WeChat_user()
        {
            var wechat = await WeChat("oT11reg");
            Assert.Contains("name=\"companyName\"", (await wechat.Get("/Activity/Register")).Body);
            Assert.Contains("\"Code\":0", (await wechat.Post("/Activity/Register/SendMobileValidateCode", ("Mobile", "13900011001"))).Body);
            // The code is read back from the database because the test cannot receive the SMS.
            var code = Site.Scalar("telvalio", "SELECT code FROM MobileValidateCode_User WHERE mobile='13900011001' AND type=0").ToString();
            // The outgoing SMS is expected in a log file five directories above the test binaries.
            // The message must carry the mobile number and the same code.
            Assert.Contains("mobile=13900011001 content=【Zenmetro】验证码" + code, File.ReadAllText(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../.run/outside.log"))));
            // A second request for the same number right away is refused.
            Assert.Contains("获取验证码次数过多", (await wechat.Post("/Activity/Register/SendMobileValidateCode", ("Mobile", "13900011001"))).Body);
            Assert.Contains("手机号错误", (await wechat.Post("/Activity/Register/SendMobileValidateCode", ("Mobile", "1390001"))).Body);
            Assert.Contains("手机验证失败", (await wechat.Post("/Activity/Register/CheckMobileValidateCode", ("Mobile", "13900011001"), ("ValidateCode", "000000"))).Body);
            // With an empty company name, the answer is Code -2 with the company-name message,
            // even though the password and code are also invalid.
            var (_, body) = await wechat.Post("/Activity/Register/Register", ("userName", "13900011001"), ("password", "abc"), ("code", "12"), ("companyName", ""));
            Assert.Contains("\"Code\":-2", body);
            Assert.Contains("公司名称不能为空", body);
            // Leaving companyName out of the form entirely gives the same message as sending it
            // empty.
            Assert.Contains("公司名称不能为空", (await wechat.Post("/Activity/Register/Register", ("userName", "13900011001"), ("password", "Test1234abc"), ("code", code))).Body);
            var fields = new[] { ("userName", "13900011001"), ("password", "Test1234abc"), ("code", code), ("companyName", "T11注册公司") };
            // With the company name present, a wrong code is reported. The code is checked after
            // the company name.
            Assert.Contains("手机验证码错误", (await wechat.Post("/Activity/Register/Register", fields[0], fields[1], ("code", "000000"), fields[3])).Body);
            Assert.Contains("\"Code\":0", (await wechat.Post("/Activity/Register/CheckMobileValidateCode", ("Mobile", "13900011001"), ("ValidateCode", code))).Body);
            // Registration creates a user that carries the WeChat user's OpenID and the company
            // name.
            Assert.Contains("注册成功", (await wechat.Post("/Activity/Register/Register", fields)).Body);
            Assert.Equal("oT11reg", Site.Scalar("telvalio", "SELECT OpenID FROM TelvaLioUser WHERE user_name='13900011001' AND CompanyName_CN='T11注册公司'"));
            // A successful registration blanks the stored code, so it works only once, as the next
            // request shows.
            Assert.Equal("", Site.Scalar("telvalio", "SELECT code FROM MobileValidateCode_User WHERE mobile='13900011001' AND type=0"));
            Assert.Contains("手机验证码错误", (await wechat.Post("/Activity/Register/Register", fields)).Body);
            // Putting the code back makes the same fields pass the code check. The answer is then
            // Code -1, so the same user name cannot be registered twice.
            Site.Scalar("telvalio", "UPDATE MobileValidateCode_User SET code=@code WHERE mobile='13900011001' AND type=0", ("@code", code));
            Assert.Contains("\"Code\":-1", (await wechat.Post("/Activity/Register/Register", fields)).Body);
        }

        [Fact]
        public async Task Supplier_vote_lists_suppliers_and_voting_has_ended()
        {
            var wechat = await WeChat("oT11wheel");
            var (_, body) = await wechat.Get("/Activity/Selection/Third");
            // This user has cast 6 votes today, against a limit of 0, and voting is shown as
            // closed.
            Assert.Contains("今日已投 6 / 0 票 (不可投票)", body);
            Assert.True(body.IndexOf("T11优选甲") < body.IndexOf("T11优选乙"));
            (_, body) = await wechat.Get("/Activity/Selection/Third?NumVoteSort=true");
            // By default the first supplier is listed first. With NumVoteSort, the second
            // supplier, with 9 votes, moves ahead.
            Assert.True(body.IndexOf("T11优选乙 <span class=\"num\">9 票") < body.IndexOf("T11优选甲"));
            Assert.Equal("活动已结束", (await wechat.Post("/Activity/Selection/Third_Vote/119001")).Body);
            // The refused vote leaves the count at 5.
            Assert.Equal(5, Int("telvalio", "SELECT NumberOfVotes FROM SupplierOfSelection WHERE ID=119001"));
            // Sharing answers with a redirect to an external WeChat article.
            Assert.Equal("https://mp.weixin.qq.com/s/ey6CZmAf7kYvYnaatGrUiA", await Location(wechat, "/Activity/Selection/Third_Vote_Share"));
        }

        [Fact]
        public async Task Lucky_wheel_spins_once_a_day_after_the_days_votes()
        {
            // oT11vote is sent back to the vote page instead of the wheel. oT11wheel, who cast
            // today's votes, gets the wheel page.
            Assert.Equal("/Activity/Selection/Third", await Location(await WeChat("oT11vote"), "/Activity/Selection/WheelOfFortune_Third"));
            var wechat = await WeChat("oT11wheel");
            var (_, body) = await wechat.Get("/Activity/Selection/WheelOfFortune_Third");
            Assert.Contains("T11领券人 50元优惠券", body);
            Assert.Contains("开始抽奖", body);
            (_, body) = await wechat.Post("/Activity/Selection/WheelOfFortune_ThirdStart");
            var prize = JsonDocument.Parse(body).RootElement;
            Assert.Equal(prize.GetProperty("Level").GetInt32(), Int("telvalio", "SELECT Level FROM WeiXinActivityScratchPrize WHERE Phase=2 AND OpenID='oT11wheel' AND PrizeID=" + prize.GetProperty("PrizeID").GetInt64()));
            // A second spin the same day redirects back to the vote page.
            Assert.Equal("/Activity/Selection/Third", await Location(wechat, "/Activity/Selection/WheelOfFortune_ThirdStart", post: true));
        }

        [Fact]
        public async Task Wheel_prize_is_received_with_delivery_details()
        {
            var wechat = await WeChat("oT11prize");
            // For this user's prize, claiming leads first to the delivery-details page.
            Assert.Equal("/Activity/Selection/ThirdPrizeRecieveDelivery", await Location(wechat, "/Activity/Selection/ThirdPrizeRecieve"));
            Assert.Contains("二等奖 保温杯", (await wechat.Get("/Activity/Selection/ThirdPrizeRecieveDelivery")).Body);
            var fields = new[] { ("Contact", "T11张三"), ("Mobile", "13900011009"), ("Address", "T11上海") };
            Assert.Equal("success", (await wechat.Post("/Activity/Selection/SaveThirdPrizeRecieveDelivery", fields)).Body);
            // Saving marks prize 119004 as received and stores the contact and address. Saving
            // again is refused because the prize is already received.
            Assert.Equal("T11上海", Site.Scalar("telvalio", "SELECT Address FROM WeiXinActivityScratchPrize WHERE PrizeID=119004 AND Receive=1 AND Contact='T11张三'"));
            Assert.Equal("领取信息错误", (await wechat.Post("/Activity/Selection/SaveThirdPrizeRecieveDelivery", fields)).Body);
            Assert.Contains("<p class=\"prize\">二等奖 保温杯</p>", (await wechat.Get("/Activity/Selection/ThirdPrizeRecieveSuccess")).Body);
        }

        [Fact]
        public async Task Wheel_coupon_needs_a_member_and_is_credited_to_it()
        {
            var wechat = await WeChat("oT11coupon");
            // The coupon prize cannot be claimed without a signed-in member, so the user is sent
            // to the sign-in gate.
            Assert.StartsWith("/Activity/Sign?ReturnUrl=", await Location(wechat, "/Activity/Selection/ThirdPrizeRecieve"));
            await wechat.Login("T4buyer", "Test1234abc");
            Assert.Equal("/Activity/Selection/ThirdPrizeRecieveSuccess", await Location(wechat, "/Activity/Selection/ThirdPrizeRecieve"));
            // Once the member is signed in, claiming goes straight to the success page. The
            // member's user name is stored as the contact, and a 50 coupon appears among the
            // member's coupons.
            Assert.Equal("T4buyer", Site.Scalar("telvalio", "SELECT Contact FROM WeiXinActivityScratchPrize WHERE PrizeID=119005 AND Receive=1"));
            Assert.Contains("优惠券 1：￥50.00", (await wechat.Get("/Coupon/Receive/ManageAlreadyReceivedCoupon")).Body);
        }

        [Fact]
        public async Task Vote_2017_needs_a_member_and_has_ended()
        {
            var wechat = await WeChat("oT11scratch");
            Assert.StartsWith("/Activity/Sign?ReturnUrl=", await Location(wechat, "/Activity/Vote"));
            await wechat.Login("T4buyer", "Test1234abc");
            // After sign-in the 2017 vote page lists candidates with their counts. The refused
            // vote leaves the count at 3.
            Assert.Contains("T11投票丙 <span class=\"num\">3 票", (await wechat.Get("/Activity/Vote")).Body);
            Assert.Contains("活动已结束", (await wechat.Post("/Activity/Vote", ("ids", "119011"))).Body);
            Assert.Equal(3, Int("telvalio", "SELECT NumberOfVotes FROM SupplierOfSelection WHERE ID=119011"));
        }

        [Fact]
        public async Task Lucky_draw_saves_winners_and_voids_those_who_left()
        {
            var wechat = await WeChat("oT11scratch");
            // The draw page lists the seeded winners, one of them tied to oT11gone.
            Assert.Contains("<td>T4buyer</td><td>oT11gone</td>", (await wechat.Get("/Activity/LuckDraw")).Body);
            // The winner is sent as one JSON string in the str field, holding activity number,
            // supplier, member and openid.
            var str = JsonSerializer.Serialize(new { ActivityNumber = "201701", SupplierName = "T11投票丙", UserName = "T4supplier", OpenID = "oT11expo" });
            Assert.Contains("\"Code\":0", (await wechat.Post("/Activity/LuckDraw", ("str", str))).Body);
            Assert.Equal(1, Int("telvalio", "SELECT COUNT(*) FROM SelectionResultOfSupplier WHERE ActivityNumber='201701' AND UserName='T4supplier' AND OpenID='oT11expo'"));
            // The WeChat user endpoint records each openid's subscribe flag before the run: 0 for
            // oT11gone and 1 for oT11luck.
            foreach (var (openId, subscribe) in new[] { ("oT11gone", 0), ("oT11luck", 1) })
            {
                var user = JsonSerializer.Serialize(new { openid = openId, subscribe, nickname = "T11" });
                (await WeChatApp.PostAsync("http://127.0.0.1:8090/stand-in/wechat/user", new StringContent(user, Encoding.UTF8))).EnsureSuccessStatusCode();
            }
            // After the run, seeded result 119001 is marked invalid and 119002 stays valid. This
            // matches the two subscribe flags just posted.
            Assert.Contains("\"Data\":\"ok\"", (await wechat.Post("/Activity/RunLucker", ("ActivityNumber", "201701"))).Body);
            Assert.Equal(1, Int("telvalio", "SELECT Invalid FROM SelectionResultOfSupplier WHERE ID=119001"));
            Assert.Equal(0, Int("telvalio", "SELECT Invalid FROM SelectionResultOfSupplier WHERE ID=119002"));
            Assert.Contains("name=\"ActivityNumber\"", (await wechat.Get("/Activity/RunLucker")).Body);
        }
    }
}
