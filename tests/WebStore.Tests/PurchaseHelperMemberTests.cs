/*
 * Tests the purchase helper member pages over HTTP against the "telvalio" database: recipient
 * addresses, invoice titles, payee accounts, the contact profile, mobile and email verification,
 * and login helpers. Most tests start with LoggedIn, which loads the member15 rows and signs in as
 * T15buyer. Post parses JSON answers, Telvalio reads rows back with parameters, and RunLog reads
 * the logs where outgoing SMS and mail text is found. A recurring check: rows owned by T15other
 * must not change through the buyer's session, and an Owner field posted in a form does not
 * override the signed-in owner.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Purchase helper member pages: addresses, invoice titles, payee accounts, contact, verification.</summary>
    public class PurchaseHelperMemberTests
    {
        private const string M = "/PurchaseHelper/Member/";
        private readonly Site _site = new Site();

        /// <summary>
        /// The rows must be loaded before Login, since the sign-in needs the seeded user. There is
        /// no constructor, so tests that skip this helper run without a fresh load and without a
        /// session.
        /// </summary>
        private async Task LoggedIn()
        {
            Site.Load("telvalio", "member15");
            await _site.Login("T15buyer", "Test1234abc");
        }

        /// <summary>
        /// Parses the body as JSON, so it only suits actions that answer JSON; a plain text or HTML
        /// body throws here.
        /// </summary>
        private async Task<JsonElement> Post(string action, params (string, string)[] fields)
        {
            var (_, body) = await _site.Post(M + action, fields);
            return JsonDocument.Parse(body).RootElement;
        }

        private static string Telvalio(string sql, params (string, object)[] args) => Convert.ToString(Site.Scalar("telvalio", sql, args));

        /// <summary>
        /// Reads the whole file, so an assertion can also match text written by earlier tests.
        /// </summary>
        private static string RunLog(string name) =>
            File.ReadAllText(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../.run", name)));

        /// <summary>
        /// Checks both the numeric Code and the exact Msg text.
        /// </summary>
        private static void AssertAnswer(JsonElement answer, int code, string msg)
        {
            Assert.Equal(code, answer.GetProperty("Code").GetInt32());
            Assert.Equal(msg, answer.GetProperty("Msg").GetString());
        }

        [Fact]
        public async Task Address_pages_list_add_and_edit()
        {
            await LoggedIn();
            var (_, list) = await _site.Get(M + "RecipientAddress");
            Assert.Contains("[默认] 张三T15 13915000001 浙江T15杭州T15西湖区T15 文三路1号T15", list);
            Assert.Contains("李四T15", list);
            // The fr value is carried into each edit link.
            var (_, manage) = await _site.Get(M + "ManageRecipientAddress?fr=T15from");
            Assert.Contains("EditRecipientAddress?id=159002&fr=T15from", manage);
            var (_, add) = await _site.Get(M + "AddRecipientAddress");
            Assert.Contains("新增收货地址", add);
            var (_, edit) = await _site.Get(M + "EditRecipientAddress?id=159002");
            Assert.Contains("修改收货地址", edit);
            Assert.Contains("value=\"文二路2号T15\"", edit);
            (_, edit) = await _site.Get(M + "EditRecipientAddress?id=159003");
            Assert.DoesNotContain("他址T15", edit);
        }

        [Fact]
        public async Task Address_save_default_and_delete()
        {
            await LoggedIn();
            // Id -1 creates a row; DataObj returns the new id, and the owner comes from the
            // session rather than the form.
            var added = await Post("SaveRecipientAddress", ("Id", "-1"), ("Recipient", "赵六T15"), ("Mobile", "13915000004"), ("CountyID", "15910101"), ("Address", "新地址T15"));
            var id = added.GetProperty("DataObj").GetInt64();
            Assert.Equal("T15buyer", Telvalio("SELECT Owner FROM PurchaseHelperGoodsRecipientAddress WHERE PurchaseHelperGoodsRecipientAddressID=@id AND Recipient='赵六T15'", ("@id", id)));
            await Post("SaveRecipientAddress", ("Id", "159002"), ("Recipient", "李四改T15"), ("Mobile", "13915000002"), ("Address", "改址T15"));
            Assert.Equal("改址T15", Telvalio("SELECT Address FROM PurchaseHelperGoodsRecipientAddress WHERE PurchaseHelperGoodsRecipientAddressID=159002"));
            // SetDefaultAddress answers the JSON string "1", and afterwards 159002 is the buyer's
            // default.
            var (_, json) = await _site.Post(M + "SetDefaultAddress", ("id", "159002"));
            Assert.Equal("\"1\"", json);
            Assert.Equal("159002", Telvalio("SELECT PurchaseHelperGoodsRecipientAddressID FROM PurchaseHelperGoodsRecipientAddress WHERE Owner='T15buyer' AND IsDefault=1"));
            await _site.Post(M + "DeleteRecipientAddress", ("id", "159001"));
            Assert.Equal("0", Telvalio("SELECT COUNT(*) FROM PurchaseHelperGoodsRecipientAddress WHERE PurchaseHelperGoodsRecipientAddressID=159001"));
            // Delete and then save are both aimed at T15other's row. The final check shows the
            // owner and the seeded address unchanged, so neither call touched it.
            await _site.Post(M + "DeleteRecipientAddress", ("id", "159003"));
            await Post("SaveRecipientAddress", ("Id", "159003"), ("Recipient", "赵六T15"), ("Mobile", "13915000004"), ("Address", "改址T15"));
            Assert.Equal("T15other 他址T15", Telvalio("SELECT CONCAT(Owner, ' ', Address) FROM PurchaseHelperGoodsRecipientAddress WHERE PurchaseHelperGoodsRecipientAddressID=159003"));
        }

        [Fact]
        public async Task Invoice_title_pages_list_add_and_edit()
        {
            await LoggedIn();
            // Both isTax and fr are echoed into the list page.
            var (_, list) = await _site.Get(M + "VTAInvoice?isTax=true&fr=T15from");
            Assert.Contains("含税：True 来源：T15from", list);
            Assert.Contains("[默认] 杭州化工T15 91330100T15A 杭州文三路T15 0571-15150001 工商银行T15 6222150001", list);
            var (_, manage) = await _site.Get(M + "ManageVTAInvoice");
            // Links from the manage page carry fr=manager and billingType=0.
            Assert.Contains("EditVTAInvoice?id=159002&fr=manager&billingType=0", manage);
            var (_, add) = await _site.Get(M + "AddVTAInvoice?billingType=1");
            Assert.Contains("新增开票信息", add);
            // The requested billingType goes into the form's hidden field.
            Assert.Contains("name=\"BillingType\" value=\"1\"", add);
            var (_, edit) = await _site.Get(M + "EditVTAInvoice?id=159002");
            Assert.Contains("value=\"宁波试剂T15\"", edit);
            (_, edit) = await _site.Get(M + "EditVTAInvoice?id=159003");
            Assert.DoesNotContain("他人公司T15", edit);
        }

        [Fact]
        public async Task Invoice_title_save_default_and_delete()
        {
            await LoggedIn();
            // As with addresses, an id of -1 inserts, and DataObj returns the new id.
            var added = await Post("SaveVTAInvoice", ("PurchaseHelperBillingInfoID", "-1"), ("BillingType", "1"), ("CompanyName", "温州化学T15"), ("TaxNumber", "T15C"));
            var id = added.GetProperty("DataObj").GetInt64();
            Assert.Equal("温州化学T15", Telvalio("SELECT CompanyName FROM PurchaseHelperBillingInfo WHERE PurchaseHelperBillingInfoID=@id AND Owner='T15buyer'", ("@id", id)));
            await Post("SaveVTAInvoice", ("PurchaseHelperBillingInfoID", "159002"), ("CompanyName", "宁波改名T15"));
            Assert.Equal("宁波改名T15", Telvalio("SELECT CompanyName FROM PurchaseHelperBillingInfo WHERE PurchaseHelperBillingInfoID=159002"));
            await _site.Post(M + "SetDefaultVTAInvoice", ("id", "159002"));
            Assert.Equal("159002", Telvalio("SELECT PurchaseHelperBillingInfoID FROM PurchaseHelperBillingInfo WHERE Owner='T15buyer' AND IsDefault=1"));
            await _site.Post(M + "DeleteVTAInvoice", ("id", "159001"));
            Assert.Equal("0", Telvalio("SELECT COUNT(*) FROM PurchaseHelperBillingInfo WHERE PurchaseHelperBillingInfoID=159001"));
            // Same rule as for addresses: invoice title 159003 is T15other's and must survive both
            // delete and save.
            await _site.Post(M + "DeleteVTAInvoice", ("id", "159003"));
            await Post("SaveVTAInvoice", ("PurchaseHelperBillingInfoID", "159003"), ("CompanyName", "宁波改名T15"));
            Assert.Equal("T15other 他人公司T15", Telvalio("SELECT CONCAT(Owner, ' ', CompanyName) FROM PurchaseHelperBillingInfo WHERE PurchaseHelperBillingInfoID=159003"));
        }

        [Fact]
        public async Task Payee_accounts_list_save_and_default()
        {
            await LoggedIn();
            var (_, list) = await _site.Get(M + "PaymentInfo");
            Assert.Contains("[默认] 招商银行T15 张三T15 6225150001", list);
            var (_, manage) = await _site.Get(M + "ManagePaymentInfo?fr=T15from");
            Assert.Contains("来源：T15from", manage);
            Assert.Contains("建设银行T15", manage);
            var (_, add) = await _site.Get(M + "AddPaymentInfo");
            // The add form is prefilled with the signed-in user as Owner.
            Assert.Contains("name=\"Owner\" value=\"T15buyer\"", add);
            var saved = await Post("SavePaymentInfo", ("BankName", "中国银行T15"), ("RegistrationName", "张三T15"), ("BankAccountNo", "6216150003"));
            Assert.Equal("T15buyer", Telvalio("SELECT Owner FROM PurchaseHelperCollectionsAccount WHERE PurchaseHelperCollectionsAccountID=@id", ("@id", saved.GetProperty("DataObj").GetInt32())));
            // These details repeat a seeded account, so the save is refused with Code -1.
            AssertAnswer(await Post("SavePaymentInfo", ("BankName", "建设银行T15"), ("RegistrationName", "张三T15"), ("BankAccountNo", "6227150002")), -1, "该账户已存在");
            await _site.Post(M + "SetDefaultPaymentInfo", ("id", "159002"));
            Assert.Equal("159002", Telvalio("SELECT PurchaseHelperCollectionsAccountID FROM PurchaseHelperCollectionsAccount WHERE Owner='T15buyer' AND IsDefault=1"));
            // 159004 is not the buyer's row, so T15other's default stays 159003.
            await _site.Post(M + "SetDefaultPaymentInfo", ("id", "159004"));
            Assert.Equal("159003", Telvalio("SELECT PurchaseHelperCollectionsAccountID FROM PurchaseHelperCollectionsAccount WHERE Owner='T15other' AND IsDefault=1"));
            // The posted Owner is ignored, and the new account is stored under T15buyer.
            saved = await Post("SavePaymentInfo", ("Owner", "T15other"), ("BankName", "光大银行T15"), ("RegistrationName", "张三T15"), ("BankAccountNo", "6226150005"));
            Assert.Equal("T15buyer", Telvalio("SELECT Owner FROM PurchaseHelperCollectionsAccount WHERE PurchaseHelperCollectionsAccountID=@id", ("@id", saved.GetProperty("DataObj").GetInt32())));
        }

        [Fact]
        public async Task Contact_profile_shows_and_saves()
        {
            await LoggedIn();
            var (_, page) = await _site.Get(M + "BaseInfo");
            Assert.Contains("value=\"王五T15\"", page);
            // A successful save answers Code 0 with an empty Msg.
            AssertAnswer(await Post("BaseInfo", ("CompanyName", "新公司T15"), ("ContactName", "王五改T15"), ("Mobile", "13915000005"), ("QQ", "15"), ("Email", "t15c@example.com")), 0, "");
            Assert.Equal("王五改T15", Telvalio("SELECT Contact FROM PurchaseHelperContact WHERE Owner='T15buyer'"));
            AssertAnswer(await Post("BaseInfo", ("Owner", "T15other"), ("CompanyName", "新公司T15"), ("ContactName", "王五再改T15"), ("Mobile", "13915000005")), 0, "");
            // The posted Owner is ignored again: only the buyer's contact changes. Ordered by
            // Owner DESC, "T15other" sorts before "T15buyer" ('o' > 'b'), so the other member's
            // unchanged name comes first.
            Assert.Equal("他人T15 王五再改T15", Telvalio("SELECT GROUP_CONCAT(Contact ORDER BY Owner DESC SEPARATOR ' ') FROM PurchaseHelperContact WHERE Owner IN ('T15buyer', 'T15other')"));
        }

        [Fact]
        public async Task Mobile_code_is_sent_checked_and_the_phone_bound()
        {
            await LoggedIn();
            var (_, page) = await _site.Get(M + "PersonalAuthentication?type=1");
            Assert.Contains("用户：T15buyer 类型：1", page);
            // The code is stored in MobileValidateCode_User and written to outside.log, where the
            // next lines find it.
            AssertAnswer(await Post("SendMobileValidateCodeUser", ("mobile", "13915000011"), ("type", "1")), 0, "验证码已发送，5分钟内输入有效");
            var code = Telvalio("SELECT code FROM MobileValidateCode_User WHERE mobile='13915000011' AND type=1");
            Assert.Contains(code, RunLog("outside.log"));
            var again = await Post("SendMobileValidateCodeUser", ("mobile", "13915000011"), ("type", "1"));
            Assert.Equal(-1, again.GetProperty("Code").GetInt32());
            // An immediate resend is refused with a wait of 119 or 120 seconds. Both are allowed
            // because a second may pass between the two calls.
            Assert.Matches("^获取验证码次数过多,请1(19|20)秒后重试$", again.GetProperty("Msg").GetString());
            AssertAnswer(await Post("CheckMobileValidateCodeUser", ("mobile", "13915000011"), ("validateCode", "000000"), ("type", "1")), -1, "验证失败,请重新获取验证码");
            AssertAnswer(await Post("PhoneUserRelate", ("mobile", "13915000011"), ("validateCode", "000000"), ("type", "1")), -1, "验证失败,请重新获取验证码");
            // A different number is not blocked by the first number's resend limit.
            AssertAnswer(await Post("SendMobileValidateCodeUser", ("mobile", "13915000012"), ("type", "1")), 0, "验证码已发送，5分钟内输入有效");
            var code12 = Telvalio("SELECT code FROM MobileValidateCode_User WHERE mobile='13915000012' AND type=1");
            AssertAnswer(await Post("CheckMobileValidateCodeUser", ("mobile", "13915000012"), ("validateCode", code12), ("type", "1")), 0, "验证成功");
            // codes of a phone bound to another member (sending one is refused for such a phone)
            Site.Scalar("telvalio", "INSERT INTO MobileValidateCode_User (mobile, code, inputTime, type) VALUES ('13915000008', '150008', NOW(), 1), ('13915000008', '150018', NOW(), 4)");
            // The binding is refused because the phone belongs to another member, even though the
            // code matches.
            AssertAnswer(await Post("PhoneUserRelate", ("mobile", "13915000008"), ("validateCode", "150008"), ("type", "1")), -1, "绑定失败，手机号已被其它用户绑定使用");
            // The first code still binds: it is within five minutes, and the failed attempts above
            // did not use it up.
            AssertAnswer(await Post("PhoneUserRelate", ("mobile", "13915000011"), ("validateCode", code), ("type", "1")), 0, "绑定成功");
            // Once bound, the number cannot receive another code.
            AssertAnswer(await Post("SendMobileValidateCodeUser", ("mobile", "13915000011"), ("type", "1")), -1, "手机号已绑定，请更换手机号");
            AssertAnswer(await Post("PhoneUserRelateEN", ("mobile", "13915000008"), ("validateCode", "150018"), ("type", "4")), -1, "Authentication failed, mobile phone number has been authenticated by other users");
            AssertAnswer(await Post("PhoneUserUnBind"), 0, "解绑成功");
            // With nothing bound any more, a second unbind fails.
            AssertAnswer(await Post("PhoneUserUnBind"), -1, "解绑失败");
        }

        [Fact]
        public async Task Expired_or_missing_codes_are_refused()
        {
            await LoggedIn();
            AssertAnswer(await Post("SendMobileValidateCodeUserEn", ("mobile", "13915000013"), ("type", "1")), 0, "The verification code has been sent and is valid within 5 minutes");
            var code = Telvalio("SELECT code FROM MobileValidateCode_User WHERE mobile='13915000013'");
            // Moves the send time six minutes back, past the five-minute validity, so the correct
            // code now counts as expired.
            Site.Scalar("telvalio", "UPDATE MobileValidateCode_User SET inputTime = inputTime - INTERVAL 6 MINUTE WHERE mobile='13915000013'");
            AssertAnswer(await Post("CheckMobileValidateCodeUserEn", ("mobile", "13915000013"), ("validateCode", code), ("type", "1")), -1, "The verification code has expired, please obtain the verification code again");
            AssertAnswer(await Post("CheckMobileValidateCodeUser", ("mobile", ""), ("validateCode", code), ("type", "1")), -1, "请输入有效的手机号和验证码");
            // 1391500001 has ten digits, one short of a mobile number, so it is refused before any
            // code is sent.
            AssertAnswer(await Post("SendMobileValidateCodeUser", ("mobile", "1391500001"), ("type", "1")), -1, "请输入有效的手机号");
            AssertAnswer(await Post("SendEmailValidateCodeUser", ("Email", ""), ("type", "2")), -1, "请输入有效的邮箱地址");
        }

        [Fact]
        public async Task Email_code_is_mailed_checked_and_the_email_bound()
        {
            await LoggedIn();
            AssertAnswer(await Post("SendEmailValidateCodeUser", ("Email", "t15bind@example.com"), ("type", "2")), 0, "验证码已发送至邮箱，5分钟内输入有效");
            // Sending appends the recipient address to mail.log.
            Assert.Contains("t15bind@example.com", RunLog("mail.log"));
            var code = Telvalio("SELECT code FROM EmailValidateCode_User WHERE email='t15bind@example.com' AND type=2");
            AssertAnswer(await Post("SendEmailValidateCodeUser", ("Email", "t15check@example.com"), ("type", "2")), 0, "验证码已发送至邮箱，5分钟内输入有效");
            var checkCode = Telvalio("SELECT code FROM EmailValidateCode_User WHERE email='t15check@example.com' AND type=2");
            AssertAnswer(await Post("CheckEmailValidateCodeUser", ("email", "t15check@example.com"), ("validateCode", checkCode), ("type", "2")), 0, "验证成功");
            AssertAnswer(await Post("SendEmailValidateCodeUserEN", ("Email", "t15en@example.com"), ("type", "2")), 0, "The verification code has been sent to the mailbox and is valid within 5 minutes");
            var enCode = Telvalio("SELECT code FROM EmailValidateCode_User WHERE email='t15en@example.com' AND type=2");
            AssertAnswer(await Post("CheckEmailValidateCodeUserEN", ("email", "t15en@example.com"), ("validateCode", "x"), ("type", "2")), -1, "Verification failed, please obtain the verification code again");
            AssertAnswer(await Post("EmailUserRelate", ("email", "t15bind@example.com"), ("validateCode", "000000"), ("type", "2")), -1, "验证失败,请重新获取验证码");
            // The first address's code still binds after codes were sent to two other addresses,
            // so codes are kept per email.
            AssertAnswer(await Post("EmailUserRelate", ("email", "t15bind@example.com"), ("validateCode", code), ("type", "2")), 0, "绑定成功");
            var (_, page) = await _site.Get(M + "PersonalAuthenticationEn");
            Assert.Contains("Email: t15bind@example.com verified", page);
            AssertAnswer(await Post("EmailUserUnBind"), 0, "解绑成功");
            AssertAnswer(await Post("EmailUserRelateEN", ("email", "t15en@example.com"), ("validateCode", enCode), ("type", "2")), 0, "Authentication is successful");
            AssertAnswer(await Post("EditEmailValid", ("newEmail", "t15new@example.com")), 0, "修改成功");
            // An empty new email is refused, so the stored email stays the one set just above.
            AssertAnswer(await Post("EditEmailValidEn", ("newEmail", "")), -1, "Please fill in the email address");
            Assert.Equal("t15new@example.com", Telvalio("SELECT Email FROM TelvaLioUser WHERE user_name='T15buyer'"));
        }

        [Fact]
        public async Task Login_helpers_check_names_and_send_login_codes()
        {
            // No sign-in here: these helpers work without a session.
            Site.Load("telvalio", "member15");
            AssertAnswer(await Post("IsRepeaterUserName", ("userName", "T15buyer")), 1, "用户名已存在");
            AssertAnswer(await Post("IsRepeaterUserNameEN", ("userName", "T15nobody")), 0, "Username does not exist");
            AssertAnswer(await Post("SendMobileValidateCodeUserLogin", ("mobile", "13915000021"), ("type", "3")), 0, "验证码已发送，5分钟内输入有效。");
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("telvalio", "SELECT COUNT(*) FROM MobileValidateCode_User WHERE mobile='13915000021' AND type=3")));
            // A number bound to no member cannot get an SMS login code.
            AssertAnswer(await Post("SendMobileValidateCodeUserLoginEN", ("mobile", "13915000022"), ("type", "3")), -1, "Please log in with a password and bind your phone number to enable the SMS login function");
            var answer = await Post("SendMobileValidateCodeUserLoginEN?ReturnUrl=%2FPurchaseHelper%2FPurchase%2FAddInquiryEn", ("mobile", "13915000009"), ("type", "3"));
            // The Msg carries text after a "§" separator, which here is the buyer's user name. For
            // 13915000008 below, that part is empty.
            AssertAnswer(answer, 0, "The verification code has been sent and is valid within 5 minutes.§T15buyer");
            AssertAnswer(await Post("SendMobileValidateCodeUserLoginEN", ("mobile", "13915000008"), ("type", "3")), 0, "The verification code has been sent and is valid within 5 minutes.§");
        }

        [Fact]
        public async Task Member_pages_need_login()
        {
            // The raw client shows the 302 and its Location, which points to the login page.
            var response = await _site.Http.GetAsync(M + "RecipientAddress");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.StartsWith("/UserManager/Login.aspx", response.Headers.Location.OriginalString);
            // Without a session, bind and unbind answer Code -2, while editing the email answers
            // Code -1.
            AssertAnswer(await Post("PhoneUserRelate", ("mobile", "13915000031"), ("validateCode", "000000"), ("type", "1")), -2, "登录状态失效，请登录后绑定");
            AssertAnswer(await Post("EmailUserUnBind"), -2, "登录状态失效，请登录后解绑");
            AssertAnswer(await Post("EditEmailValid", ("newEmail", "t15@example.com")), -1, "请先登录");
        }
    }
}
