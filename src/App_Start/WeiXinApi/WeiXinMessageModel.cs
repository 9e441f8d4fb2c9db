/*
 * Declares the shapes of data exchanged with the WeChat platform: inbound message and event
 * models, outbound reply models, menu, material-list and red-packet result models, and a web OAuth
 * helper. Reply constructors fill the shared header fields inherited from BaseRecevModel and fix
 * MsgType to their own literal. WxOAuthApi either swaps an authorization code for a user token,
 * refresh token and openid and then loads and stores the user's profile, or starts from stored
 * tokens and validates, refreshes or re-exchanges them. Token state lives in its private fields
 * and is refreshed lazily by the AccessToken getter. Each HTTP call catches exceptions, writes
 * them through WxMpConfig.WriteTrace and reports failure as false, null or unchanged state.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.Web;

#endregion

namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    #region 接受图片消息

    /// <summary>
    /// Payload of an inbound image message; sender, receiver, time and type come from
    /// BaseRecevModel, so only the image-specific fields are declared here.
    /// </summary>
    public class RecevImageMessageModel : BaseRecevModel
    {
        /// <summary>
        /// 图片URL
        /// </summary>
        public string PicUrl { get; set; }

        /// <summary>
        /// 媒体Id
        /// </summary>
        public string MediaId { get; set; }

        /// <summary>
        /// 消息Id
        /// </summary>
        public string MsgId { get; set; }
    }

    #endregion

    #region 接收语音消息

    /// <summary>
    /// Payload of an inbound voice message; Format is carried as plain text and is not checked
    /// here.
    /// </summary>
    public class RecevVoiceMessageModel : BaseRecevModel
    {
        /// <summary>
        /// 媒体ID
        /// </summary>
        public string MediaId { get; set; }

        /// <summary>
        /// 语音格式
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// 消息ID
        /// </summary>
        public string MsgId { get; set; }
    }

    #endregion

    #region 接收视频消息

    /// <summary>
    /// Inbound video and short-video models have the same three fields and are kept as separate
    /// types so each message kind maps to its own class.
    /// </summary>
    public class RecevVideoMessageModel : BaseRecevModel
    {
        /// <summary>
        /// 视频媒体文件id
        /// </summary>
        public string MediaId { get; set; }

        /// <summary>
        /// 视频消息缩略图的媒体ID
        /// </summary>
        public string ThumbMediaId { get; set; }

        /// <summary>
        /// 消息ID
        /// </summary>
        public string MsgId { get; set; }
    }

    #endregion

    #region 接收短视频消息

    public class RecevShortVideoMessageModel : BaseRecevModel
    {
        /// <summary>
        /// 视频消息媒体id
        /// </summary>
        public string MediaId { get; set; }

        /// <summary>
        /// 视频消息缩略图媒体id
        /// </summary>
        public string ThumbMediaId { get; set; }

        /// <summary>
        /// 消息Id
        /// </summary>
        public string MsgId { get; set; }
    }

    #endregion

    #region 接受常见事件

    /// <summary>
    /// Shared model for inbound events; the single Event string tells them apart, and fields an
    /// event does not send stay null.
    /// </summary>
    public class RecevCommonEventModel : BaseRecevModel
    {
        /// <summary>
        /// 事件类型
        /// </summary>
        public string Event { get; set; }

        /// <summary>
        /// 事件KEy值
        /// </summary>
        public string EventKey { get; set; }

        /// <summary>
        /// 二维码ticket
        /// </summary>
        public string Ticket { get; set; }
    }

    #endregion

    #region 回复文本消息

    /// <summary>
    /// Replies derive from the same base as inbound messages, so one header layout serves both
    /// directions.
    /// </summary>
    public class ReturnTextMessageModel : BaseRecevModel
    {
        /// <summary>
        /// 文本消息 1-2048字符
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// From and to are stored exactly as given; the constructor does not swap them, so the
        /// caller decides which account is the sender.
        /// </summary>
        public ReturnTextMessageModel(string content, string from, string to)
        {
            this.Content = content;
            this.FromUserName = from;
            this.ToUserName = to;
            // CreateTime is a Unix timestamp in seconds; keep the same source in every reply type
            // if it is changed.
            this.CreateTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The fixed literal is what marks this object as a text reply once serialized; other
            // constructors set their own value.
            this.MsgType = "text";
        }
    }

    #endregion

    #region 回复图片消息

    public class ReturnImageMessageModel : BaseRecevModel
    {
        /// <summary>
        /// 通过上传多媒体文件，得到的id
        /// </summary>
        public string MediaId { get; set; }

        /// <summary>
        /// Same pattern as the text reply: payload first, then the shared header, with CreateTime
        /// taken from the current UTC clock in seconds.
        /// </summary>
        public ReturnImageMessageModel(string mediaId, string from, string to)
        {
            this.MediaId = mediaId;
            this.FromUserName = from;
            this.ToUserName = to;
            this.CreateTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            this.MsgType = "image";
        }
    }

    #endregion

    #region 回复语音消息

    public class ReturnVoiceMessageModel : BaseRecevModel
    {
        /// <summary>
        /// 通过上传多媒体文件，得到的id
        /// </summary>
        public string MediaId { get; set; }

        /// <summary>
        /// Voice replies carry only a media id, the same shape as image replies but with a
        /// different MsgType.
        /// </summary>
        public ReturnVoiceMessageModel(string mediaId, string from, string to)
        {
            this.MediaId = mediaId;
            this.FromUserName = from;
            this.ToUserName = to;
            this.CreateTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            this.MsgType = "voice";
        }
    }

    #endregion

    #region 回复视频消息

    public class ReturnVideoMessageModel : BaseRecevModel
    {
        /// <summary>
        /// 通过上传多媒体文件，得到的id
        /// </summary>
        public string MediaId { get; set; }

        /// <summary>
        /// 视频消息的标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 视频消息的描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Parameter order is title, description, media id, which differs from the other reply
        /// constructors where the media id comes first.
        /// </summary>
        public ReturnVideoMessageModel(string title, string description, string mediaId, string from, string to)
        {
            this.Title = title;
            this.Description = description;
            this.MediaId = mediaId;
            this.FromUserName = from;
            this.ToUserName = to;
            this.CreateTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            this.MsgType = "video";
        }
    }

    #endregion

    #region 回复图文消息

    public class ReturnNewsMessageModel : BaseRecevModel
    {
        /// <summary>
        /// 图文消息个数；当用户发送文本、图片、视频、图文、地理位置这五种消息时，开发者只能回复1条图文消息；其余场景最
        /// 多可回复8条图文消息
        /// </summary>
        public int ArticleCount { get; set; }

        /// <summary>
        /// 正文
        /// </summary>
        public ReturnArticle[] Articles { get; set; }

        /// <summary>
        /// A null list throws NullReferenceException on the first line, before any field is set.
        /// </summary>
        public ReturnNewsMessageModel(List<ReturnArticle> articles, string from, string to)
        {
            // The count comes straight from the list: three articles give ArticleCount 3 and a
            // three-element array. No upper limit is checked here.
            this.ArticleCount = articles.Count;
            // ToArray copies the list, so later changes to the caller's list do not reach this
            // reply.
            this.Articles = articles.ToArray();
            this.FromUserName = from;
            this.ToUserName = to;
            this.CreateTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            this.MsgType = "news";
        }
    }

    #endregion

    #region 菜单接口模型

    #region 主菜单模型

    /// <summary>
    /// 菜单接口三级菜单模型：主菜单
    /// </summary>
    public class MainMenuModel : CommonMenuModel
    {
        /// <summary>
        /// Json.NET writes property names as they are, so the lowercase names double as the JSON
        /// keys of the menu payload; sub-items are CommonMenuModel, so nesting stops at this level.
        /// </summary>
        public List<CommonMenuModel> sub_button { get; set; }
    }

    #endregion

    #region 菜单

    /// <summary>
    /// 菜单接口三级菜单模型
    /// </summary>
    public class WxMenuModel
    {
        /// <summary>
        /// 一级菜单数组 个数应为1~3个
        /// </summary>
        public List<MainMenuModel> button { get; set; }
    }

    #endregion

    #endregion

    #region 素材管理

    #region 获取素材总数 - 返回值基类

    /// <summary>
    /// Counts are strings, so numeric values from the response are kept as text and callers parse
    /// them if needed.
    /// </summary>
    public abstract class ForeverSourceMaterialBase
    {
        public string total_count { get; set; }

        public string item_count { get; set; }
    }

    #endregion

    #region 素材

    /// <summary>
    /// 素材基类
    /// </summary>
    public abstract class SourceMaterial
    {
        /// <summary>
        /// Json.NET maps these snake_case names directly onto the response keys without any naming
        /// attribute.
        /// </summary>
        public string media_id { get; set; }
    }

    #endregion

    #region 图文素材

    public class NewsSourceMaterial : SourceMaterial
    {
        public string update_time { get; set; }

        /// <summary>
        /// Holds the article group of one material item; its news_item list may contain one or
        /// several articles.
        /// </summary>
        public News content { get; set; }
    }

    public class News
    {
        public List<NewsItems> news_item { get; set; }
    }

    public class NewsItems
    {
        /// <summary>
        /// 图文消息的作者
        /// </summary>
        public string author { get; set; }

        /// <summary>
        /// 图文消息的摘要，仅有单图文消息才有摘要，多图文此处为空。如果本字段为没有填写，则默认抓取正文前64个字
        /// </summary>
        public string content { get; set; }

        /// <summary>
        /// 图文消息的原文地址
        /// </summary>
        public string content_source_url { get; set; }

        /// <summary>
        /// 图文消息摘要
        /// </summary>
        public string digest { get; set; }

        /// <summary>
        /// 是否显示封面，0为false，即不显示，1为true，即显示
        /// </summary>
        public string show_cover_pic { get; set; }

        /// <summary>
        /// 图文消息的封面图片素材id（必须是永久mediaID）
        /// </summary>
        public string thumb_media_id { get; set; }

        /// <summary>
        /// Title has no description comment but follows the same key-to-name mapping as its
        /// neighbors.
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 图文页的URL，或者，当获取的列表是图片素材列表时，该字段是图片的URL
        /// </summary>
        public string url { get; set; }
    }

    #endregion

    #region 获取永久素材列表之图文消息返回值

    public class NewsForeverSourceMaterial : ForeverSourceMaterialBase
    {
        /// <summary>
        /// One page of material list results; each entry pairs a media id and update time with its
        /// article content.
        /// </summary>
        public List<NewsSourceMaterial> item { get; set; }
    }

    #endregion

    #endregion

    #region 微信红包

    #region 基类

    /// <summary>
    /// 基类
    /// </summary>
    public class BaseReturnMsg
    {
        /// <summary>
        /// 返回状态码
        /// </summary>
        public string ReturnCode { get; set; }

        /// <summary>
        /// 返回信息
        /// </summary>
        public string ReturnMsg { get; set; }
    }

    #endregion

    #region 发送现金红包返回对象

    /// <summary>
    /// 发送现金红包返回对象
    /// </summary>
    public class SendRedPackReturnMsg : BaseReturnMsg
    {
        /// <summary>
        /// 签名
        /// </summary>
        public string Sign { get; set; }

        /// <summary>
        /// SUCCESS/FAIL
        /// </summary>
        public string ResultCode { get; set; }

        /// <summary>
        /// 错误码信息
        /// </summary>
        public string ErrCode { get; set; }

        /// <summary>
        /// 结果信息描述
        /// </summary>
        public string ErrCodeDes { get; set; }

        /// <summary>
        /// 商户订单号
        /// </summary>
        public string MchBillno { get; set; }

        /// <summary>
        /// 商户号
        /// </summary>
        public string MchId { get; set; }

        /// <summary>
        /// 公众账号appid
        /// </summary>
        public string Wxappid { get; set; }

        /// <summary>
        /// 用户openid
        /// </summary>
        public string ReOpenid { get; set; }

        /// <summary>
        /// 付款金额
        /// </summary>
        public int TotalAmount { get; set; }

        /// <summary>
        /// 发送红包的时间戳
        /// </summary>
        public int SendTime { get; set; }

        /// <summary>
        /// 红包订单的微信单号
        /// </summary>
        public string SendListid { get; set; }
    }

    #endregion

    #endregion

    /// <summary>
    /// 调用认证接口返回值对象
    /// </summary>
    public class WxOAuthApi
    {
        #region Constructing

        /// <summary>
        /// Authorization code from the OAuth redirect; it is empty when the object is built from
        /// stored tokens, and GetAccessToken does nothing without it.
        /// </summary>
        private string code;

        private string access_token;

        /// <summary>
        /// Stays DateTime.MinValue until a token request succeeds; the AccessToken getter reads
        /// MinValue as unknown expiry and then never refreshes on time.
        /// </summary>
        private System.DateTime expiresTokenAt;

        private string refresh_token;

        private string openId;

        /// <summary>
        /// Looked up by OpenId on every read rather than held in this object, so it reflects
        /// whatever the store holds at the moment.
        /// </summary>
        public WeiXinUserModel wxUser
        {
            get
            {
                return Tools.GetWeiXinUserModel(this.OpenId);
            }
        }

        /// <summary>
        /// Per-instance callback run by both user-info methods after a profile with an openid
        /// arrives, so every successful fetch is also saved.
        /// </summary>
        private System.Action<WeiXinUserModel> OnGetUserInfoSuccess = model =>
        {
            Tools.SaveWeiXinUserStore(model);
        };

        /// <summary>
        /// 获得认证对象
        /// </summary>
        /// <param name="code">code码</param>
        public WxOAuthApi(string code)
        {
            this.code = code;
            // The code must be stored before this call, because GetAccessToken reads the field and
            // returns at once if it is empty.
            this.GetAccessToken();
        }

        /// <summary>
        /// 获取token对象
        /// </summary>
        /// <param name="openId"></param>
        /// <param name="access_token"></param>
        /// <param name="refresh_token"></param>
        public WxOAuthApi(string openId, string access_token, string refresh_token)
        {
            this.openId = openId;
            this.access_token = access_token;
            this.refresh_token = refresh_token;
            // Trace for a restored object: code is null and expiry is MinValue, so AccessToken
            // returns the stored token unchanged and it goes straight to the remote check. On
            // failure a refresh is tried; the final GetAccessToken then returns at once because no
            // code is held.
            if (!this.CheckAccessToken())
            {
                if (!this.RefreshAccessToken())
                {
                    this.GetAccessToken();
                }
            }
        }

        #endregion

        #region Properties

        public string AccessToken
        {
            get
            {
                // The token is fetched from the code only while none is held; otherwise it is
                // refreshed once it has expired (a restored token's expiry is unknown, and its
                // constructor checks it), and a full code exchange is the fallback when refreshing fails.
                if (!string.IsNullOrEmpty(this.code) && string.IsNullOrEmpty(this.access_token))
                {
                    this.GetAccessToken();
                }
                else if (this.expiresTokenAt != System.DateTime.MinValue && this.expiresTokenAt < System.DateTime.Now)
                {
                    if (!this.RefreshAccessToken())
                    {
                        this.GetAccessToken();
                    }
                }
                return this.access_token;
            }
        }

        public string RefreshToken
        {
            get
            {
                return this.refresh_token;
            }
        }

        public string OpenId
        {
            get
            {
                return this.openId;
            }
        }

        #endregion

        #region 接口验证

        /// <summary>
        /// Checks only that all three values are present, not that the token is still valid or
        /// unexpired.
        /// </summary>
        public bool IsVerified()
        {
            return !System.String.IsNullOrEmpty(this.refresh_token)
                   && !System.String.IsNullOrEmpty(this.openId)
                   && !System.String.IsNullOrEmpty(this.access_token);
        }

        #endregion

        #region 获取AccesToken

        /// <summary>
        /// 获取AccessToken
        /// </summary>
        private void GetAccessToken()
        {
            if (System.String.IsNullOrEmpty(this.code))
                return;
            // Both the host and the secret-bearing query come from this string; the code is
            // inserted as given, without URL encoding.
            var urlFormat = System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/sns/oauth2/access_token?appid={0}&secret={1}&code={2}&grant_type=authorization_code";
            var url = System.String.Format(urlFormat, "YOUR_APP_ID", "YOUR_APP_SECRET", code);
            try
            {
                var wr = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                var response = wr.GetResponse();
                var content = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                var resultModel = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(content);
                // All four keys must be present, so a response carrying only an error code or a
                // partial result leaves every field untouched.
                if (resultModel != null && resultModel.ContainsKey("access_token") && resultModel.ContainsKey("expires_in") && resultModel.ContainsKey("refresh_token") && resultModel.ContainsKey("openid"))
                {
                    var token = resultModel["access_token"];
                    var refreshToken = resultModel["refresh_token"];
                    var openId = resultModel["openid"];
                    // Int32.Parse runs before any field is assigned, so a bad expires_in throws
                    // into the catch with state unchanged. Example: expires_in "7200" sets expiry
                    // two hours from local now.
                    this.expiresTokenAt = System.DateTime.Now.AddSeconds(System.Int32.Parse(resultModel["expires_in"]));
                    this.access_token = token.ToString();
                    this.refresh_token = refreshToken;
                    this.openId = openId;
                    // Profile loading is part of the code exchange, so a freshly authorized user
                    // is fetched and saved through OnGetUserInfoSuccess in the same call.
                    this.GetWxUserInfo();
                }
                else
                {
                    // Logs the parsed dictionary rather than the raw text; a null result is
                    // written as "null".
                    WxMpConfig.WriteTrace("GetAccessTokenError:" + Newtonsoft.Json.JsonConvert.SerializeObject(resultModel));
                }
            }
            catch (System.Exception e)
            {
                WxMpConfig.WriteTrace("GetAccessTokenException" + e.Message);
            }
        }

        #endregion

        #region 验证AccessToken

        /// <summary>
        /// 检测微信验证是否有效
        /// </summary>
        /// <returns></returns>
        public bool CheckAccessToken()
        {
            // Goes through the AccessToken getter, so an expired token with known expiry is
            // refreshed before the remote check.
            return WxOAuthApi.CheckAccessToken(this.AccessToken, this.OpenId);
        }

        /// <summary>
        /// 检测微信验证是否有效
        /// </summary>
        /// <returns></returns>
        public static bool CheckAccessToken(string accessToken, string openId)
        {
            // Static so a caller holding only a stored token and openid can validate them without
            // building an instance.
            var urlFormat = System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/sns/auth?access_token={0}&openid={1}";
            var url = System.String.Format(urlFormat, accessToken, openId);
            try
            {
                var wr = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                var response = wr.GetResponse();
                var content = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                var resultModel = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(content);
                // Only an errcode equal to 0 counts as valid; a missing errcode, a non-numeric
                // value or any exception gives false.
                if (resultModel != null && resultModel.ContainsKey("errcode"))
                {
                    var errcode = System.Int32.Parse(resultModel["errcode"]);
                    return errcode == 0;
                }
                else
                {
                    WxMpConfig.WriteTrace("CheckAccessTokenError:" + Newtonsoft.Json.JsonConvert.SerializeObject(resultModel));
                }
            }
            catch (System.Exception e)
            {
                WxMpConfig.WriteTrace("CheckAccessTokenException" + e.Message);
            }
            return false;
        }

        #endregion

        #region 刷新AccessToken

        /// <summary>
        /// 刷新AccessToken
        /// </summary>
        /// <returns></returns>
        private bool RefreshAccessToken()
        {
            var urlFormat = System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/sns/oauth2/refresh_token?appid={0}&grant_type=refresh_token&refresh_token={1}";
            // The refresh token is inserted as given; an empty one still sends the request, and
            // the failure is logged and reported as false.
            var url = System.String.Format(urlFormat, "YOUR_APP_ID", this.refresh_token);
            try
            {
                var wr = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                var response = wr.GetResponse();
                var content = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                var resultModel = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(content);
                // Same four-key rule as the code exchange, but on success this returns true
                // without fetching the user profile.
                if (resultModel != null && resultModel.ContainsKey("access_token") && resultModel.ContainsKey("expires_in") && resultModel.ContainsKey("refresh_token") && resultModel.ContainsKey("openid"))
                {
                    var token = resultModel["access_token"];
                    var refreshToken = resultModel["refresh_token"];
                    var openId = resultModel["openid"];
                    this.expiresTokenAt = System.DateTime.Now.AddSeconds(System.Int32.Parse(resultModel["expires_in"]));
                    this.access_token = token.ToString();
                    // The returned refresh token and openid replace the old ones, so later
                    // refreshes use the newest values.
                    this.refresh_token = refreshToken;
                    this.openId = openId;
                    return true;
                }
                else
                {
                    WxMpConfig.WriteTrace("RefreshAccessTokenError:" + Newtonsoft.Json.JsonConvert.SerializeObject(resultModel));
                }
            }
            catch (System.Exception e)
            {
                WxMpConfig.WriteTrace("RefreshAccessTokenException" + e.Message);
            }
            return false;
        }

        #endregion

        #region 获取用户信息

        /// <summary>
        /// 拉取用户信息(需scope为 snsapi_userinfo)
        /// http://mp.weixin.qq.com/wiki/index.php?title=%E7%AD%94%E7%BD%91%E9%A1%B5%E6%8E%88%E6%9D%83%E8%8E%B7%E5%8F%96%E7%94%A8%E6%88%B7%E5%9F%BA%E6%9C%AC%E4%BF%A1%E6%81%AF
        /// </summary>
        /// <returns></returns>
        public WeiXinUserModel GetUserInfo()
        {
            // The token is read first because the getter may refresh it and replace openId;
            // reading the field afterwards picks up that new value.
            var token = this.AccessToken;
            var openId = this.openId;
            var urlFormat = System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/sns/userinfo?access_token={0}&openid={1}&lang=zh_CN";
            var url = System.String.Format(urlFormat, token, openId);
            try
            {
                var wr = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                var response = wr.GetResponse();
                var content = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                var resultModel = Newtonsoft.Json.JsonConvert.DeserializeObject<WeiXinUserModel>(content);
                // A response without an openid, such as an error object, counts as failure; it is
                // logged as raw text and null is returned.
                if (resultModel != null && !System.String.IsNullOrEmpty(resultModel.openid))
                {
                    this.OnGetUserInfoSuccess(resultModel);
                    return resultModel;
                }
                else
                {
                    WxMpConfig.WriteTrace("GetUserInfoError:" + content);
                }
            }
            catch (System.Exception e)
            {
                WxMpConfig.WriteTrace("GetUserInfoException" + e.Message);
            }
            return null;
        }

        /// 通过微信公众号API接口获取用户信息
        public WeiXinUserModel GetWxUserInfo()
        {
            // Uses the account-wide token from WxMpConfig, not this user's OAuth token, so it
            // works even when the user token has no profile scope.
            var token = WxMpConfig.WXAccessToken;
            var openId = this.openId;
            var urlFormat = System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/user/info?access_token={0}&openid={1}&lang=zh_CN";
            var url = System.String.Format(urlFormat, token, openId);
            try
            {
                var wr = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                var response = wr.GetResponse();
                var content = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                var resultModel = Newtonsoft.Json.JsonConvert.DeserializeObject<WeiXinUserModel>(content);
                // Unlike GetUserInfo, a response without an openid is not logged here; null is
                // returned silently.
                if (resultModel != null && !System.String.IsNullOrEmpty(resultModel.openid))
                {
                    this.OnGetUserInfoSuccess(resultModel);
                    return resultModel;
                }
            }
            catch (System.Exception e)
            {
                WxMpConfig.WriteTrace("GetUserInfoException" + e.Message);
            }
            return null;
        }

        #endregion

        #region 获取OAuth授权URL

        /// <summary>
        /// 获取OAuth授权URL
        /// </summary>
        public static string GetOAuthUrl(string url)
        {
            // Asks for the snsapi_userinfo scope; the url is placed into the query by
            // String.Format without encoding.
            var returnUrl = System.Configuration.ConfigurationManager.AppSettings["WeiXinOpenHost"] + "/connect/oauth2/authorize?appid={0}&redirect_uri={1}&response_type=code&scope=snsapi_userinfo&state=STATE#wechat_redirect";
            return System.String.Format(returnUrl, "YOUR_APP_ID", url);
        }

        /// <summary>
        /// 无需用户操作授权 (用于微信自动登录用户)
        /// </summary>
        public static string GetOAuthUrl2(string url)
        {
            // Same address as GetOAuthUrl but with the snsapi_base scope; the url is likewise
            // inserted without encoding.
            var returnUrl = System.Configuration.ConfigurationManager.AppSettings["WeiXinOpenHost"] + "/connect/oauth2/authorize?appid={0}&redirect_uri={1}&response_type=code&scope=snsapi_base&state=STATE#wechat_redirect";
            return System.String.Format(returnUrl, "YOUR_APP_ID", url);
        }

        #endregion
    }
}
