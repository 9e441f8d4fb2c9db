/*
 * Exercises the coupon features on the telvalio database: the coupons a member can take, claiming
 * one, the member's own coupons, the coupon picker, and the large-stock authorization link. Each
 * test calls Site.Load with the coupon12 data and logs in as the test buyer where the page needs
 * it. It then checks either HTML text or a JSON reply with Code and Message, read by Answer.
 * Claiming and authorizing write rows, so those tests also query MarketingCouponForCustomer and
 * LargeStockSet directly to confirm one record was written.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Coupon centre, my coupons, the coupon picker and the large-stock authorization request (issue 12).</summary>
    public class CouponTests
    {
        private readonly Site _site = new Site();

        /// <summary>
        /// Parses a JSON reply whose root holds Code and Message. A missing property or a
        /// non-integer Code throws and so fails the test. Returning a tuple lets a whole reply be
        /// compared in one Assert.Equal.
        /// </summary>
        private static (int Code, string Message) Answer(string body)
        {
            var root = JsonDocument.Parse(body).RootElement;
            return (root.GetProperty("Code").GetInt32(), root.GetProperty("Message").GetString());
        }

        [Fact]
        public async Task Coupon_centre_lists_what_the_member_can_take_on_this_platform()
        {
            Site.Load("telvalio", "coupon12");
            await _site.Login("T12buyer", "Test1234abc");
            var (status, body) = await _site.Get("/Coupon/Receive");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("优惠券 129001：￥12.50（满 ￥100.00 可用）", body);
            Assert.DoesNotContain("129002", body);   // WeChat only
            Assert.DoesNotContain("129003", body);   // all taken
            Assert.DoesNotContain("129005", body);   // already taken by this member
            (_, body) = await _site.Get("/Coupon/Receive/ReceiveCoupon");
            Assert.Contains("T12已领", body);
            Assert.DoesNotContain("T12微信", body);
        }

        [Fact]
        public async Task WeChat_sees_the_wechat_coupons()
        {
            Site.Load("telvalio", "coupon12");
            // A second Site whose WeChat user agent and open-id header sit in
            // DefaultRequestHeaders, so they go with every request, including each redirect hop
            // below.
            var wechat = new Site();
            wechat.Http.DefaultRequestHeaders.UserAgent.Clear();
            wechat.Http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Linux; Android 12) MicroMessenger/8.0");
            wechat.Http.DefaultRequestHeaders.Add("X-WeChat-OpenId", "T12openid");
            // WeChat's page login: the site sends the client to the OAuth stand-in, which hands it back with a code
            var url = "/Coupon/Receive";
            HttpResponseMessage response = null;
            // Follows redirects by hand, at most ten of them, using each Location as the next URL
            // and stopping at the first response that is not 302. If there are more than ten hops,
            // the last redirect is left in response.
            for (int i = 0; i < 10; i++)
            {
                response = await wechat.Http.GetAsync(url);
                if (response.StatusCode != HttpStatusCode.Redirect)
                    break;
                url = response.Headers.Location.ToString();
            }
            // The body is HTML-decoded so the Chinese text matches even when the page writes it as
            // character references.
            var body = WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync());
            Assert.Contains("T12平台", body);
            Assert.Contains("T12微信", body);
        }

        [Fact]
        public async Task Claiming_a_coupon_records_it_once()
        {
            Site.Load("telvalio", "coupon12");
            var (_, body) = await _site.Post("/Coupon/Receive/ReceiveCoupon/129001");
            // Before login a claim answers -1. After login the first claim answers 0. A repeat
            // claim, a fully taken coupon and a missing or expired coupon each answer -2 with
            // their own message.
            Assert.Equal((-1, "未登录"), Answer(body));
            await _site.Login("T12buyer", "Test1234abc");
            (_, body) = await _site.Post("/Coupon/Receive/ReceiveCoupon/129001");
            Assert.Equal((0, "领取成功"), Answer(body));
            // A count of exactly 1 shows the claim wrote a single row. The repeat claim that
            // follows must not add a second.
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("telvalio", "SELECT COUNT(*) FROM MarketingCouponForCustomer WHERE MarketingCouponID=129001 AND UserName='T12buyer'")));
            (_, body) = await _site.Post("/Coupon/Receive/ReceiveCoupon/129001");
            Assert.Equal((-2, "您已领取过该卡券"), Answer(body));
            (_, body) = await _site.Post("/Coupon/Receive/ReceiveCoupon/129003");
            Assert.Equal((-2, "卡券已领完"), Answer(body));
            (_, body) = await _site.Post("/Coupon/Receive/ReceiveCoupon/129004");
            Assert.Equal((-2, "卡券不存在或已过期"), Answer(body));
        }

        [Fact]
        public async Task My_coupons_and_the_coupon_picker_need_login()
        {
            Site.Load("telvalio", "coupon12");
            // Without login the my-coupons page returns a 302 redirect instead of rendering.
            var (status, _) = await _site.Get("/Coupon/Receive/ManageAlreadyReceivedCoupon");
            Assert.Equal(HttpStatusCode.Redirect, status);
            await _site.Login("T12buyer", "Test1234abc");
            (status, var body) = await _site.Get("/Coupon/Receive/ManageAlreadyReceivedCoupon");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("优惠券 129005：￥52.50", body);
            (_, body) = await _site.Get("/Coupon/Receive/AlreadyReceivedCoupon/129001%7C129001-129999%7C1");
            Assert.Contains("询单 129001：T12苯甲酸 65-85-0", body);
            Assert.Contains("报价 129001：T12供应商 T12直销商 直销", body);
            Assert.DoesNotContain("询单 129999", body);
            Assert.Contains("优惠券 129005", body);
            // The regexes only require 129101 and 129201 to follow a run of digits and commas, so
            // other ids may come before them.
            Assert.Matches("不可用券的品牌：[0-9,]*129101", body);
            Assert.Matches("不可用券的包装：[0-9,]*129201", body);
        }

        [Fact]
        public async Task Authorization_request_is_recorded_once_for_a_valid_link()
        {
            Site.Load("telvalio", "coupon12");
            // The authorization page must post to the same id and echo the code into a value
            // attribute.
            var (status, body) = await _site.Get("/yhsq/129001?code=T12code");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("action=\"/Ajax/RequestAuthorization/Authorization/129001\"", body);
            Assert.Contains("value=\"T12code\"", body);
            (_, body) = await _site.Get("/Ajax/RequestAuthorization/Authorization/129001?code=wrong");
            Assert.Equal("授权链接无效", body);
            (_, body) = await _site.Get("/Ajax/RequestAuthorization/Authorization/129009?code=T12code");
            Assert.Equal("授权链接无效", body);
            (_, body) = await _site.Get("/Ajax/RequestAuthorization/Authorization/129001?code=T12code");
            Assert.Equal("申请授权成功", body);
            // RequestIP is read only from the row whose IsRequestAuthorization is 1, so this also
            // checks that the flag was set. A missing row gives null and fails the equality.
            Assert.Equal("127.0.0.1", Site.Scalar("telvalio", "SELECT RequestIP FROM LargeStockSet WHERE LargeStockSetID=129001 AND IsRequestAuthorization=1"));
            (_, body) = await _site.Get("/Ajax/RequestAuthorization/Authorization/129001?code=T12code");
            Assert.Equal("已申请过授权，请等待审核", body);
        }
    }
}
