/*
 * Drives the running web store over HTTP to check account features end to end: page content, JSON
 * answers from the Account endpoints, redirects for pages that need a login, and rows written to
 * the telvalio and chembook databases. Each test that needs the T4 accounts first calls Site.Load
 * with a database and a data-set name. It then signs in through a Site object, whose later
 * requests carry the login cookie. JSON answers are read through Answer as a Code and Msg pair: 0
 * means success, and the refusals checked here are negative. Mail is checked by decoding the log
 * the mail sink writes, through MailBodies.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Accounts: login, logout, registration, member centre, profile and password (issue 4).</summary>
    public class AccountTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test method, so every test starts with its
        /// own Site object.
        /// </summary>
        private readonly Site _site = new Site();

        /// <summary>
        /// A body that is not JSON, or that lacks Code or Msg, throws here instead of returning,
        /// and that fails the test at the call.
        /// </summary>
        private static (int Code, string Msg) Answer(string body)
        {
            var root = JsonDocument.Parse(body).RootElement;
            return (root.GetProperty("Code").GetInt32(), root.GetProperty("Msg").GetString());
        }

        [Fact]
        public async Task Login_page_shows_the_form_in_chinese_and_english()
        {
            // The ReturnUrl value is URL-encoded; decoded it is /Account/ChangePassword, and the
            // page must echo it into a link.
            var (status, body) = await _site.Get("/UserManager/Login.aspx?ReturnUrl=%2FAccount%2FChangePassword");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("name=\"PassWord\"", body);
            Assert.Contains("href=\"/Account/ChangePassword\"", body);
            (status, body) = await _site.Get("/Login_en.aspx");
            Assert.Contains("action=\"/Account/SignEn\"", body);
        }

        [Fact]
        public async Task Password_login_opens_need_login_pages_and_records_the_login()
        {
            Site.Load("telvalio", "users");
            // Before any login, a page that needs one answers with a redirect status; the status
            // can be seen because these requests do not follow redirects.
            var (status, _) = await _site.Get("/Account/ChangePassword");
            Assert.Equal(HttpStatusCode.Redirect, status);
            await _site.Login("T4buyer", "Test1234abc");
            Assert.NotNull(_site.Cookies.GetCookies(new Uri(Site.Root))["mLogin"]);
            (status, var body) = await _site.Get("/Account/ChangePassword");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("newpassword", body);
            // Only at least one Status=0 row for the buyer is required, so rows left by earlier
            // logins do not make the test fail.
            Assert.True(Convert.ToInt64(Site.Scalar("telvalio", "SELECT COUNT(*) FROM LoginRecord WHERE UserName='T4buyer' AND Status=0")) >= 1);
            // Http is used directly to read the Location header: a local ReturnUrl must come back
            // unchanged as the redirect target.
            var response = await _site.Http.GetAsync("/UserManager/Login.aspx?ReturnUrl=%2FAccount%2Findex");
            Assert.Equal("/Account/index", response.Headers.Location.OriginalString);
            // An absolute ReturnUrl to another host is answered with 200 rather than a redirect to
            // that host.
            response = await _site.Http.GetAsync("/UserManager/Login.aspx?ReturnUrl=https%3A%2F%2Fwww.example.com%2F");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // Sign_Merchant with cid and bid follows the same rule: the outside URL gives 200, and
            // the local path gives a redirect to it.
            response = await _site.Http.GetAsync("/Account/Sign_Merchant?cid=T4&bid=1&ReturnUrl=https%3A%2F%2Fwww.example.com%2F");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            response = await _site.Http.GetAsync("/Account/Sign_Merchant?cid=T4&bid=1&ReturnUrl=%2FAccount%2Findex");
            Assert.Equal("/Account/index", response.Headers.Location.OriginalString);
        }

        [Fact]
        public async Task Login_answers_wrong_password_empty_field_and_locked_account()
        {
            Site.Load("telvalio", "users");
            // A wrong password, an empty user name and a locked account each get Code -1; only the
            // empty user name leaves the message unchecked.
            var (_, body) = await _site.Post("/Account/Sign", ("UserName", "T4supplier"), ("PassWord", "Wrong1234abc"));
            Assert.Equal((-1, "用户名或密码错误"), Answer(body));
            (_, body) = await _site.Post("/Account/Sign", ("UserName", ""), ("PassWord", "Test1234abc"));
            Assert.Equal(-1, Answer(body).Code);
            (_, body) = await _site.Post("/Account/Sign", ("UserName", "T4locked"), ("PassWord", "Test1234abc"));
            Assert.Equal((-1, "账户已锁定,请联系客服"), Answer(body));
            (_, body) = await _site.Post("/Account/SignEn", ("UserName", "T4supplier"), ("PassWord", "Wrong1234abc"));
            Assert.Equal((-1, "Incorrect user name or password"), Answer(body));
        }
        [Fact]
        public async Task Logout_ends_the_login()
        {
            Site.Load("telvalio", "users");
            await _site.Login("T4buyer", "Test1234abc");
            // SignOut redirects, and afterwards ChangePassword must redirect again, as it did
            // before the login.
            var (status, _) = await _site.Get("/Account/SignOut");
            Assert.Equal(HttpStatusCode.Redirect, status);
            (status, _) = await _site.Get("/Account/ChangePassword");
            Assert.Equal(HttpStatusCode.Redirect, status);
        }

        [Fact]
        public async Task Registration_creates_the_member_logs_in_and_mails_the_welcome()
        {
            Site.Load("telvalio", "account");
            // A type 6 SMS code row is written with NOW() before registering, so the posted
            // validateCode 414243 matches a fresh code for 13900004101.
            Site.Scalar("telvalio", "INSERT INTO MobileValidateCode_User(mobile, code, inputTime, type) VALUES ('13900004101', '414243', NOW(), 6)");
            var fields = new[] { ("type", "0"), ("userName", "t4reg@example.com"), ("password", "Test1234abc"), ("confirm", "Test1234abc"), ("mobile", "13900004101"), ("validateCode", "414243") };
            var (_, body) = await _site.Post("/Account/Register", fields);
            Assert.Equal((0, "注册成功"), Answer(body));
            // The stored password column is compared with a fixed 32-character hex value, so any
            // change to how registration stores passwords breaks this check.
            Assert.Equal("250400934527B85EEF85878E203C54AE", Site.Scalar("telvalio", "SELECT password FROM TelvaLioUser WHERE user_name='t4reg@example.com'"));
            (var status, _) = await _site.Get("/Account/ChangePassword");
            // A 200 here instead of a redirect shows that registration also signed the new member
            // in.
            Assert.Equal(HttpStatusCode.OK, status);
            // Polls up to 20 times at 250 ms, about 5 seconds in all, because the mail can reach
            // the log after the response; MailBodies rereads the whole log on each try.
            for (var i = 0; i < 20 && !MailBodies().Contains("会员登陆名称：t4reg@example.com"); i++) await Task.Delay(250);
            Assert.Contains("会员登陆名称：t4reg@example.com", MailBodies());
            // The welcome mail must name the login but must not contain the plain password.
            Assert.DoesNotContain("会员登陆密码：Test1234abc", MailBodies());
            (_, body) = await _site.Post("/Account/Register", fields);
            // Posting the same fields again must be refused with Code -1 and the message for an
            // address already in use.
            Assert.Equal((-1, "该邮箱已注册,请使用其它邮箱注册"), Answer(body));
            var english = new[] { ("type", "0"), ("userName", "t4regen@example.com"), ("password", "Test1234abc"), ("confirm", "Test1234abc"), ("mobile", "13900004102"), ("validateCode", "000000") };
            (_, body) = await _site.Post("/Account/RegisterEn", english);
            // RegisterEn answers a wrong SMS code with the same Chinese message as Register, not
            // an English one.
            Assert.Equal((-1, "验证失败,请重新获取验证码"), Answer(body));
            Site.Scalar("telvalio", "INSERT INTO MobileValidateCode_User(mobile, code, inputTime, type) VALUES ('13900004102', '414244', NOW(), 6)");
            // Index 5 holds the validateCode field, so only the code changes for the retry: 000000
            // becomes 414244, the value just inserted for 13900004102.
            english[5] = ("validateCode", "414244");
            (_, body) = await _site.Post("/Account/RegisterEn", english);
            Assert.Equal((0, "registration success"), Answer(body));
            // Waits up to about 5 seconds for the English welcome mail before checking that the
            // password is left out.
            for (var i = 0; i < 20 && !MailBodies().Contains("Member login name:t4regen@example.com"); i++) await Task.Delay(250);
            Assert.DoesNotContain("Member login password:Test1234abc", MailBodies());
        }

        [Fact]
        public async Task Registration_answers_bad_fields_and_a_wrong_sms_code()
        {
            Site.Load("telvalio", "account");
            // Every field is bad at once; the answer is a single Code -2 whose Msg holds the
            // message of each failed check, and two of those messages are asserted.
            var (_, body) = await _site.Post("/Account/Register", ("type", "0"), ("userName", "t4bad"), ("password", "abc"), ("confirm", "abd"), ("mobile", "12"), ("validateCode", "1"));
            var (code, msg) = Answer(body);
            Assert.Equal(-2, code);
            Assert.Contains("邮箱格式不正确", msg);
            Assert.Contains("两次密码不一致,请重新输入", msg);
            (_, body) = await _site.Post("/Account/Register", ("type", "0"), ("userName", "t4reg@example.com"), ("password", "Test1234abc"), ("confirm", "Test1234abc"), ("mobile", "13900004101"), ("validateCode", "000000"));
            // The fields are well formed but the code is 000000, which this test never inserts, so
            // registration is refused at the SMS check with -1.
            Assert.Equal((-1, "验证失败,请重新获取验证码"), Answer(body));
        }

        [Fact]
        public async Task Phone_login_with_the_sms_code_creates_and_logs_in_the_member()
        {
            Site.Load("telvalio", "account");
            // Phone login codes are stored with type 1, where registration used type 6.
            Site.Scalar("telvalio", "INSERT INTO MobileValidateCode_User(mobile, code, inputTime, type) VALUES ('13900004201', '424242', NOW(), 1)");
            var (_, body) = await _site.Post("/Account/SignPhone", ("Mobile", "13900004201"), ("validateCode", "111111"), ("type", "1"));
            Assert.Equal((-1, "验证失败,请重新获取验证码"), Answer(body));
            (_, body) = await _site.Post("/Account/SignPhone", ("Mobile", "13900004201"), ("validateCode", "424242"), ("type", "1"));
            Assert.Equal((0, "登录成功"), Answer(body));
            (_, body) = await _site.Post("/Account/GetLoginStatus");
            // GetLoginStatus returns the mobile as Msg, so the member created by phone login is
            // named by its mobile number.
            Assert.Equal((0, "13900004201"), Answer(body));
            // A second Site has its own cookies, so the English phone login below is checked apart
            // from the Chinese one.
            var english = new Site();
            (_, body) = await english.Post("/Account/SignPhoneEN", ("Mobile", "13900004302"), ("UserNameSelect", "T4wx"), ("validateCode", "000000"));
            // This attempt comes before the test inserts a code for 13900004302, so it is refused.
            Assert.Equal((-1, "验证失败,请重新获取验证码"), Answer(body));
            Site.Scalar("telvalio", "INSERT INTO MobileValidateCode_User(mobile, code, inputTime, type) VALUES ('13900004302', '434343', NOW(), 1)");
            (_, body) = await english.Post("/Account/SignPhoneEN", ("Mobile", "13900004302"), ("UserNameSelect", "T4wx"), ("validateCode", "434343"));
            Assert.Equal((0, "login successful"), Answer(body));
            (_, body) = await english.Post("/Account/GetLoginStatus");
            // With UserNameSelect, phone login signs in as the chosen member T4wx and not under
            // the mobile number.
            Assert.Equal((0, "T4wx"), Answer(body));
        }

        [Fact]
        public async Task Member_centre_shows_tasks_counts_and_menu()
        {
            Site.Load("telvalio", "account");
            var (status, _) = await _site.Get("/Account/index");
            Assert.Equal(HttpStatusCode.Redirect, status);
            await _site.Login("T4pwd", "Test1234abc");
            (_, var body) = await _site.Get("/Account/index?identity=Purchase");
            // The Purchase view must show 2 purchase tasks, the same count that GetMenuInfo
            // reports as PurchaseData.
            Assert.Contains("purchase-tasks\">2<", body);
            Assert.Contains("邮箱认证: 已认证", body);
            Assert.Contains("联系人: T4联系人", body);
            (_, body) = await _site.Get("/Account/GetMenuInfo");
            var menu = JsonDocument.Parse(body).RootElement;
            Assert.Equal("T4pwd", menu.GetProperty("UserName").GetString());
            Assert.Equal(2, menu.GetProperty("PurchaseData").GetInt32());
            (_, body) = await _site.Get("/Account/GetMenuInfoEn");
            Assert.Equal(3, JsonDocument.Parse(body).RootElement.GetProperty("CustomerDataCount").GetInt32());
            (_, body) = await _site.Get("/Account/indexEn");
            // The English member centre still shows the product name stored in Chinese.
            Assert.Contains("T4甲苯", body);
            (_, body) = await _site.Post("/Account/ApplyFreeMember");
            Assert.Equal("success", body);
            // Exactly one FreeMemberApply row must exist for T4pwd after one call, so the test
            // needs none to exist before it.
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("telvalio", "SELECT COUNT(*) FROM FreeMemberApply WHERE UserName='T4pwd'")));
        }

        [Fact]
        public async Task Profile_page_lists_lookups_regions_and_personal_info()
        {
            Site.Load("telvalio", "account");
            await _site.Login("T4pwd", "Test1234abc");
            var (_, body) = await _site.Get("/Account/AccountInfo");
            Assert.Contains("贸易商", body);
            Assert.Contains("外资企业", body);
            Assert.Contains("医药中间体", body);
            (_, body) = await _site.Post("/Account/GetProv/zh-cn/1");
            // GetProv takes the language and an id in the path, and GetCity takes the id 9401 as a
            // query value; both return DataObj as a JSON string, so it is read with GetString and
            // searched as text.
            Assert.Contains("浙江T4", JsonDocument.Parse(body).RootElement.GetProperty("DataObj").GetString());
            (_, body) = await _site.Post("/Account/GetCity?id=9401");
            Assert.Contains("杭州T4", JsonDocument.Parse(body).RootElement.GetProperty("DataObj").GetString());
            (_, body) = await _site.Post("/Account/GetPersonalInfo");
            Assert.Contains("T4密码有限公司", JsonDocument.Parse(body).RootElement.GetProperty("DataObj").GetString());
            (var status, _) = await _site.Get("/Account/ValidateImageHandler");
            Assert.Equal(HttpStatusCode.OK, status);
            (_, body) = await _site.Post("/Account/SavePersonalInfo", ("Info", "{\"RealName\":\"T4张三\",\"checkcode\":\"!!!!\"}"));
            Assert.Equal("-2", body);
        }

        [Fact]
        public async Task Password_change_checks_policy_and_old_password_then_saves()
        {
            Site.Load("telvalio", "account");
            await _site.Login("T4pwd", "Test1234abc");
            // short has 5 characters, which is below the 8 to 20 range named in the answer.
            var (_, body) = await _site.Post("/Account/SavePassWord", ("password", "Test1234abc"), ("newpassword", "short"));
            Assert.Contains("密码长度为8~20个字符", body);
            (_, body) = await _site.Post("/Account/SavePassWord", ("password", "Wrong1234abc"), ("newpassword", "Newpass5678"));
            // Newpass5678 meets the length rule, so this answer comes from the wrong old password
            // alone.
            Assert.Equal("Old password error!", body);
            (_, body) = await _site.Post("/Account/SavePassWord", ("password", "Test1234abc"), ("newpassword", "Newpass5678"));
            Assert.Equal("success", body);
            // A fresh Site, without this session's cookies, signs in with the new password to show
            // that it was saved.
            await new Site().Login("T4pwd", "Newpass5678");
        }

        [Fact]
        public async Task WeChat_browser_is_logged_in_as_the_member_bound_to_its_openid()
        {
            Site.Load("telvalio", "account");
            // The chembook row ties the openid to a subscribed WeChat user; ON DUPLICATE KEY
            // UPDATE lets the insert run again when the row already exists.
            Site.Scalar("chembook", "INSERT INTO WeiXinUserStore (CBOpenID, Subscribe, NickName, HeadImgUrl, SubscribeDate) VALUES ('oT4wxOpenId', 1, 'T4微信', '/images/t4wx.png', NOW()) ON DUPLICATE KEY UPDATE Subscribe = 1");
            var wechat = new Site();
            wechat.Http.DefaultRequestHeaders.UserAgent.Clear();
            wechat.Http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Linux; Android 12) MicroMessenger/8.0.40");
            using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            client.DefaultRequestHeaders.Add("X-WeChat-OpenId", "oT4wxOpenId");
            var url = "/Account/index";
            string body = null;
            // Follows redirects by hand for at most 10 hops until an answer is 200; if none is,
            // body stays null and the Contains checks below fail.
            for (var hop = 0; hop < 10 && body == null; hop++)
            {
                var response = url.StartsWith("http://127.0.0.1:8090") ? await client.GetAsync(url) : await wechat.Http.GetAsync(url);
                if (response.StatusCode == HttpStatusCode.OK) body = await response.Content.ReadAsStringAsync();
                else url = response.Headers.Location.OriginalString;
            }
            // The page must show T4wx, the member tied to oT4wxOpenId, along with the stored head
            // image.
            Assert.Contains("class=\"user\">T4wx<", body);
            Assert.Contains("/images/t4wx.png", body);
            Assert.Contains("微信通知: 已开启", body);
            (_, body) = await wechat.Post("/Account/SwitchWxMsgSubscribe", ("subscribe", "false"));
            Assert.Equal(0, Answer(body).Code);
            // Turning the switch off must store Subscribe 0 in this openid's row with MsgType 1.
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("telvalio", "SELECT Subscribe FROM WeiXinSubscribeMsg WHERE OpenID='oT4wxOpenId' AND MsgType=1")));
        }

        /// <summary>The base64 bodies of the messages the mail sink logged, decoded.</summary>
        private static string MailBodies()
        {
            // The log is five directory levels above the test binaries, under .run; if the file is
            // missing, File.ReadAllLines throws and the calling test fails.
            var log = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../.run/mail.log"));
            var text = new System.Text.StringBuilder();
            var body = new System.Text.StringBuilder();
            var inBody = false;
            // Each logged line has the form b'...'; Append(line, 2, line.Length - 3) drops the
            // leading b' and the closing quote, so b'QUJD' adds QUJD.
            foreach (var line in File.ReadAllLines(log))
            {
                // A b'' line is the empty line that ends a message's headers, so collecting starts
                // there and the headers are skipped; clearing body means each message is decoded
                // on its own.
                if (line == "b''") { inBody = true; body.Clear(); }
                else if (line.StartsWith("------------ END MESSAGE") && inBody)
                {
                    inBody = false;
                    // The text is decoded from base64 as UTF-8. A body that is not base64 throws
                    // FormatException and is skipped, so plain-text messages add nothing.
                    try { text.Append(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(body.ToString()))); } catch (FormatException) { }
                }
                else if (inBody && line.StartsWith("b'")) body.Append(line, 2, line.Length - 3);
            }
            return text.ToString();
        }
    }
}
