/*
 * Implements account operations over IAccountRepository, which returns DataTables whose first row
 * is read by column name. CheckLoginData, CheckSign and SaveLoginRecord are separate steps and
 * none calls another, so the caller has to run them in turn. Phone login instead finds or creates
 * a user by mobile. WeChat binding returns an empty string for success and a message otherwise,
 * and DealWeiXinSceneRQCode relies on that to build its reply. Registration checks the user name
 * before the phone and maps the insert result to 100 or 0.
 */
using System;
using System.Data;
using Com.ZenmeTro.Member.Member;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class AccountService : IAccountService
    {
        private readonly IAccountRepository _accountRepository;

        public AccountService(IAccountRepository accountRepository)
        {
            this._accountRepository = accountRepository;
        }

        /// <summary>
        /// True when the repository counts at least one user with this name.
        /// </summary>
        public bool RepeaterUserName(string userName)
        {
            return this._accountRepository.RepeaterUserName(userName) > 0;
        }

        public string HavePhoneUser(string mobile)
        {
            return this._accountRepository.HavePhoneUser(mobile);
        }

        /// <summary>
        /// 生成随机码
        /// </summary>
        public string GenerateCheckCode(int length)
        {
            // 54 characters: letters without I, L and O in both cases, then digits 2 to 9. Each
            // byte maps by remainder; for example, byte 200 gives 200 % 54 = 38, the sixteenth
            // lowercase entry 's'.
            const string chars = "ABCDEFGHJKMNPQRSTUVWXYZabcdefghjkmnpqrstuvwxyz23456789";
            // A length of 0 yields an empty code; a negative length throws when the array is
            // allocated.
            var bytes = new byte[length];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                // Bytes come from the cryptographic generator rather than System.Random.
                rng.GetBytes(bytes);
            }
            var code = new System.Text.StringBuilder();
            foreach (var b in bytes)
            {
                code.Append(chars[b % chars.Length]);
            }
            return code.ToString();
        }

        /// <summary>
        /// 手机号登录: 已认证手机号的用户直接登录, 否则以手机号注册新用户
        /// </summary>
        public SignResponseFromService SignPhone(string mobile, string md5Password, string password)
        {
            // When several users share the mobile, only the first row is used.
            var users = this._accountRepository.GetUsersByPhone(mobile);
            if (users.Rows.Count > 0)
            {
                // A locked first match ends the login; no other user with this mobile is tried.
                if (Convert.ToBoolean(users.Rows[0]["IsLock"]))
                {
                    return new SignResponseFromService { Success = false, Message = "账户已锁定,请联系客服" };
                }
                return new SignResponseFromService { Success = true, Account = new MemberViewModel { UserName = users.Rows[0]["user_name"].ToString() } };
            }
            // With no user holding this mobile, an existing user whose user name equals the mobile
            // blocks auto-registration.
            if (this._accountRepository.GetUser(mobile).Rows.Count > 0)
            {
                return new SignResponseFromService { Success = false, Message = "该手机号已注册,请使用用户名登录" };
            }
            // The new user's name is the mobile itself, with an empty email; the response names
            // the mobile as the account.
            this._accountRepository.AddUser(mobile, md5Password, mobile, "", true);
            return new SignResponseFromService { Success = true, Account = new MemberViewModel { UserName = mobile } };
        }

        public SignResponseFromService SignPhoneEN(string mobile, string userName)
        {
            // Unlike SignPhone, there is no lock check and no registration; the given name must
            // match, ignoring case, one of the users holding this mobile.
            foreach (DataRow row in this._accountRepository.GetUsersByPhone(mobile).Rows)
            {
                if (string.Equals(row["user_name"].ToString(), userName, StringComparison.OrdinalIgnoreCase))
                {
                    return new SignResponseFromService { Success = true, Account = new MemberViewModel { UserName = row["user_name"].ToString() } };
                }
            }
            return new SignResponseFromService { Success = false, Message = "The account does not exist" };
        }

        public string GetUserNameByPhone(string mobile)
        {
            var users = this._accountRepository.GetUsersByPhone(mobile);
            // Returns an empty string when no user holds the mobile, otherwise the first user's
            // name.
            return users.Rows.Count > 0 ? users.Rows[0]["user_name"].ToString() : "";
        }

        public string BindWeiXinUser(string openId, string userName)
        {
            // An empty return means success; any other text is the failure reason, which
            // DealWeiXinSceneRQCode tests for.
            if (this._accountRepository.GetUser(userName).Rows.Count == 0)
                return "绑定微信失败,用户不存在";
            this._accountRepository.BindWeiXinUser(openId, userName);
            return "";
        }

        public string BindWeiXinUserEn(string openId, string userName)
        {
            // Same contract as BindWeiXinUser, with an English failure message.
            if (this._accountRepository.GetUser(userName).Rows.Count == 0)
                return "Binding WeChat failed, the user does not exist";
            this._accountRepository.BindWeiXinUser(openId, userName);
            return "";
        }

        /// <summary>
        /// 登录检查: -1 十分钟内连续失败5次, -2 账户已锁定, 0 可登录
        /// </summary>
        public int CheckLoginData(string userName)
        {
            var user = this._accountRepository.GetUser(userName);
            // The lock is checked before the failure count, so a locked account reports -2 even
            // after many failures.
            if (user.Rows.Count > 0 && Convert.ToBoolean(user.Rows[0]["IsLock"]))
                return -2;
            // The window is local time minus ten minutes: 5 failures since then give -1, while 4
            // give 0.
            if (this._accountRepository.GetLoginFailCount(userName, DateTime.Now.AddMinutes(-10)) >= 5)
                return -1;
            return 0;
        }

        public SignResponseFromService Sign(SignRequestToService request, string ip)
        {
            // Both language variants share CheckSign and differ only in the failure text.
            return CheckSign(request, "用户名或密码错误");
        }

        public SignResponseFromService SignEn(SignRequestToService request, string ip)
        {
            return CheckSign(request, "Incorrect user name or password");
        }

        private SignResponseFromService CheckSign(SignRequestToService request, string failMessage)
        {
            var user = this._accountRepository.GetUser(request.UserName);
            // The stored password column is compared with MD5Password ignoring case, so upper- and
            // lowercase hex digests both match. An unknown user and a wrong password get the same
            // message.
            if (user.Rows.Count == 0 || !string.Equals(user.Rows[0]["password"].ToString(), request.MD5Password, StringComparison.OrdinalIgnoreCase))
            {
                return new SignResponseFromService { Success = false, Message = failMessage };
            }
            // The name comes from the stored row, so its stored spelling is returned rather than
            // the typed one.
            return new SignResponseFromService { Success = true, Account = new MemberViewModel { UserName = user.Rows[0]["user_name"].ToString() } };
        }

        public int SaveLoginRecord(string userName, int status, string ip, string channel)
        {
            return this._accountRepository.SaveLoginRecord(userName, status, ip, channel);
        }

        /// <summary>
        /// 注册: >0 成功, -1 手机号已被其它用户认证, -2 用户名已存在
        /// </summary>
        public int Register(string userName, string md5Password, string password, string mobile, string email)
        {
            // The user name is checked first, so when both name and mobile are taken the result is
            // -2.
            if (this._accountRepository.GetUser(userName).Rows.Count > 0)
                return -2;
            if (this._accountRepository.GetUsersByPhone(mobile).Rows.Count > 0)
                return -1;
            // Any positive insert result becomes 100, and zero or negative becomes 0.
            return this._accountRepository.AddUser(userName, md5Password, mobile, email, false) > 0 ? 100 : 0;
        }

        /// <summary>
        /// 是否接收微信通知 (未设置时为接收)
        /// </summary>
        public bool GetSubscribeMsg(string openId, int msgType)
        {
            // With no openId the answer is false, and no query is run.
            if (string.IsNullOrEmpty(openId))
                return false;
            var dt = this._accountRepository.GetSubscribeMsg(openId, msgType);
            // A missing row counts as subscribed; otherwise only a Subscribe value of 1 does.
            return dt.Rows.Count == 0 || Convert.ToInt32(dt.Rows[0]["Subscribe"]) == 1;
        }

        public bool GetIsApplyFreeMember(string userName)
        {
            return this._accountRepository.GetFreeMemberApplyCount(userName) > 0;
        }

        public int ApplyFreeMember(string userName, int type)
        {
            // An earlier application returns 0 before any insert, so a second one is not added.
            if (this._accountRepository.GetFreeMemberApplyCount(userName) > 0)
                return 0;
            return this._accountRepository.AddFreeMemberApply(userName, type);
        }

        public int SubscribeMsg(string openId, int msgType, int subscribe)
        {
            return this._accountRepository.SaveSubscribeMsg(openId, msgType, subscribe);
        }

        /// <summary>
        /// 请求加入大库存授权: 链接(id, code)有效时记下请求的时间和 IP, 返回给页面的提示
        /// </summary>
        public string RequestAuthorizationLargeStockSet(int id, string code, string ip)
        {
            var dt = this._accountRepository.GetLargeStockSet(id);
            // The link must exist and its code must match exactly, case-sensitive; an empty code
            // is rejected even when the stored code is empty. Only then is the earlier-request
            // flag checked and the request recorded.
            if (dt.Rows.Count == 0 || string.IsNullOrEmpty(code) || dt.Rows[0]["Code"].ToString() != code)
                return "授权链接无效";
            if (Convert.ToBoolean(dt.Rows[0]["IsRequestAuthorization"]))
                return "已申请过授权，请等待审核";
            // A positive update count gives the success text.
            return this._accountRepository.RequestAuthorizationLargeStockSet(id, ip) > 0 ? "申请授权成功" : "申请授权失败";
        }

        /// <summary>
        /// 二维码场景, 没有此场景时 Type 为 0
        /// </summary>
        public WeiXinRQCodeSceneViewModel GetWeiXinRQCodeSceneViewModel(string sceneId)
        {
            // When no row exists only SceneID is set, so Type stays 0 as documented.
            var model = new WeiXinRQCodeSceneViewModel { SceneID = sceneId };
            var dt = this._accountRepository.GetWeiXinRQCodeScene(sceneId);
            if (dt.Rows.Count > 0)
            {
                model.Type = Convert.ToInt32(dt.Rows[0]["Type"]);
                model.UserName = dt.Rows[0]["UserName"].ToString();
                model.SceneReplyMsg = dt.Rows[0]["SceneReplyMsg"].ToString();
            }
            return model;
        }

        /// <summary>
        /// 扫描二维码: 把扫码的微信绑定到场景所属的用户, message 为回复给用户的消息
        /// </summary>
        public bool DealWeiXinSceneRQCode(string sceneId, string openId, ref string message)
        {
            var scene = GetWeiXinRQCodeSceneViewModel(sceneId);
            // Covers both a missing scene and a scene without a user; message is left as the
            // caller passed it.
            if (string.IsNullOrEmpty(scene.UserName))
                return false;
            // Relies on BindWeiXinUser returning an empty string on success.
            message = BindWeiXinUser(openId, scene.UserName);
            if (message != "")
                return false;
            message = "微信已绑定账号" + scene.UserName + "，可在公众号个人中心查看询价和报价。";
            return true;
        }

        /// <summary>
        /// 活动注册(带公司名称): >0 成功, -1 手机号已被绑定, -2 用户名已存在
        /// </summary>
        public int Register(string userName, string md5Password, string password, string mobile, string email, string companyName)
        {
            // The company name is written only after a successful registration, and that update
            // does not affect the returned code.
            int result = Register(userName, md5Password, password, mobile, email);
            if (result > 0)
                this._accountRepository.UpdateCompanyName(userName, companyName);
            return result;
        }

        public Com.ZenmeTro.Service.ViewModels.MobileValidateCodeViewModel GetMobileValidateCodeViewModel(string mobile)
        {
            var dt = this._accountRepository.GetMobileValidateCode(mobile);
            // Returns null when no code is stored; only the first row is read.
            if (dt.Rows.Count == 0)
                return null;
            return new Com.ZenmeTro.Service.ViewModels.MobileValidateCodeViewModel
            {
                Id = Convert.ToInt64(dt.Rows[0]["id"]),
                Mobile = mobile,
                Code = dt.Rows[0]["code"].ToString(),
                InputTime = Convert.ToDateTime(dt.Rows[0]["inputTime"])
            };
        }

        public void UpdateMobileValidateCode(Com.ZenmeTro.Service.ViewModels.MobileValidateCodeViewModel model)
        {
            // Passes the model's Id; AddMobileValidateCode passes 0 with the same other fields.
            this._accountRepository.SaveMobileValidateCode(model.Id, model.Mobile, model.Code, model.InputTime);
        }

        public void AddMobileValidateCode(Com.ZenmeTro.Service.ViewModels.MobileValidateCodeViewModel model)
        {
            // Same call as UpdateMobileValidateCode, with 0 in place of the model's Id.
            this._accountRepository.SaveMobileValidateCode(0, model.Mobile, model.Code, model.InputTime);
        }
    }
}
