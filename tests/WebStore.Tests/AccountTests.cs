using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Accounts: login, logout, registration, member centre, profile and password (issue 4).</summary>
    public class AccountTests
    {
        private readonly Site _site = new Site();

        private static (int Code, string Msg) Answer(string body)
        {
            var root = JsonDocument.Parse(body).RootElement;
            return (root.GetProperty("Code").GetInt32(), root.GetProperty("Msg").GetString());
        }

        [Fact]
        public async Task Login_page_shows_the_form_in_chinese_and_english()
        {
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
            var (status, _) = await _site.Get("/Account/ChangePassword");
            Assert.Equal(HttpStatusCode.Redirect, status);
            await _site.Login("T4buyer", "Test1234abc");
            Assert.NotNull(_site.Cookies.GetCookies(new Uri(Site.Root))["mLogin"]);
            (status, var body) = await _site.Get("/Account/ChangePassword");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("newpassword", body);
            Assert.True(Convert.ToInt64(Site.Scalar("telvalio", "SELECT COUNT(*) FROM LoginRecord WHERE UserName='T4buyer' AND Status=0")) >= 1);
        }

        [Fact]
        public async Task Login_answers_wrong_password_empty_field_and_locked_account()
        {
            Site.Load("telvalio", "users");
            var (_, body) = await _site.Post("/Account/Sign", ("UserName", "T4supplier"), ("PassWord", "Wrong1234abc"));
            Assert.Equal((-1, "用户名或密码错误"), Answer(body));
            (_, body) = await _site.Post("/Account/Sign", ("UserName", ""), ("PassWord", "Test1234abc"));
            Assert.Equal(-1, Answer(body).Code);
            (_, body) = await _site.Post("/Account/Sign", ("UserName", "T4locked"), ("PassWord", "Test1234abc"));
            Assert.Equal((-1, "账户已锁定,请联系客服"), Answer(body));
            (_, body) = await _site.Post("/Account/SignEn", ("UserName", "T4supplier"), ("PassWord", "Wrong1234abc"));
            Assert.Equal((-1, "Incorrect user name or password"), Answer(body));
        }
    }
}
