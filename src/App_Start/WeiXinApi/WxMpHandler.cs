/*
 * Handles the messages and events that WeChat pushes to this official account, and wraps the
 * WeChat HTTP API calls the site makes. HandlerMessage gets the request body through RecevMsg and
 * loads it into a one-row DataTable. It copies the routing fields into a HandlerModel and
 * dispatches on MsgType and Event. Text goes to ReplyTextMsg, subscribe and unsubscribe update the
 * stored follower through OnSubscribe, and scene subscribes or scans go to ReplyRQCodeMsg. Each
 * reply method returns XML from a model's ToXml, and an empty string means no reply. The static
 * methods build URLs from the WeiXinApiHost app setting and WxMpConfig.WXAccessToken, and they log
 * failures through WxMpConfig.WriteTrace instead of throwing.
 */
using AutoMapper;
using Com.ZenmeTro.Infrastructure;
using Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi.InterFace;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Services;
using Com.ZenmeTro.Service.ViewModels;
using LitJson;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Xml;

namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 微信公众号开发处理类
    /// </summary>
    public class WxMpHandler : IWxMpHandler
    {
        private string recevXml = "";//微信推送的原始Xml
        private string decryptRecevXml = "";//解密后的Xml
        private string signature = "";//微信加密签名
        private string timestamp = "";//时间戳
        private string nonce = "";//随机数
        private Tencent.WXBizMsgCrypt wxcpt;//微信测试号解密帮助方法
        /// <summary>
        /// The request this handler serves. RecevMsg reads its body, so one instance is tied to one
        /// request.
        /// </summary>
        private readonly HttpContextBase current;
        private readonly IAccountService accountService;
        private readonly IInquiryService inquiryService;
        private readonly IActivityService activityService;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="context"></param>
        public WxMpHandler(HttpContextBase context)
        {
            // The msg_signature, timestamp and nonce query values are captured here along with the
            // message crypto helper. Every service below is built directly on concrete
            // repositories, one set per handler instance.
            signature = context.Request["msg_signature"];
            timestamp = context.Request["timestamp"];
            nonce = context.Request["nonce"];
            current = context;
            wxcpt = new Tencent.WXBizMsgCrypt("YOUR_WX_TOKEN", "YOUR_WX_ENCODING_AES_KEY", "YOUR_WX_APP_ID");
            accountService = new AccountService(new Member.Repository.AccountRepository());
            inquiryService = new InquiryService(new Commodity.Repository.ChemicalPrice.InquiryRepository(),
                new Inquiry.Repository.Inquiry.InquiryManagerRepository(),
                new Inquiry.Repository.Inquiry.PackAgeUnitOfInquiryProductRepository());
            activityService = new ActivityService(new Activity.Repository.ActivityServiceRepository(), new Member.Repository.MarketingCouponRepository());
        }

        /// <summary>
        /// A parsed message is accepted only when it has a first table that holds a row and has a
        /// MsgType column. HandlerMessage relies on this check before it reads Rows[0] and calls
        /// ToLower on MsgType.
        /// </summary>
        public bool CheckRequestXml(DataSet set)
        {
            if (set.Tables.Count == 0 || set.Tables[0].Rows.Count == 0)
                return false;
            else
                return set.Tables[0].Columns.Contains("MsgType");
        }

        /// <summary>
        /// Reads the request input stream on the first call and caches the text, so repeated calls
        /// return the same body. Both fields get the same unchanged text. An empty body is not
        /// cached, so a later call reads the stream again.
        /// </summary>
        public string RecevMsg()
        {
            if (!string.IsNullOrEmpty(decryptRecevXml)) return decryptRecevXml;
            string str = new StreamReader(current.Request.InputStream).ReadToEnd();
            recevXml = str;
            decryptRecevXml = str;
            return decryptRecevXml;
        }

        /// <summary>
        /// Produces the reply for the current request by delegating to HandlerMessage.
        /// </summary>
        public string SendMsg()
        {
            return HandlerMessage();
        }

        /// <summary>
        /// 处理微信消息
        /// </summary>
        /// <returns>返回加密后内容</returns>
        public string HandlerMessage()
        {
            // Parsing and every reply path share one try block. Any exception, such as a malformed
            // body, a bad scene id or a missing field, is logged under the wechat folder, and the
            // caller gets an empty string. Unhandled message types also end with an empty string.
            try
            {
                DataSet ds = new DataSet();
                string xmlRecev = RecevMsg();
                // An empty body yields no reply, and no parse is attempted.
                if (string.IsNullOrEmpty(xmlRecev)) return "";
                // The xml root with flat child elements becomes one table: its columns are the
                // element names and its single row holds their values. Prohibited DTD processing
                // makes ReadXml throw on a DTD, and with no resolver, external references are not
                // fetched.
                ds.ReadXml(XmlReader.Create(new StringReader(xmlRecev), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
                if (!CheckRequestXml(ds)) return "";
                DataTable dt = ds.Tables[0];
                // Only columns present in the message are copied. Absent fields stay null,
                // including Event on non-event messages.
                HandlerModel model = this.ConvertToHandlerModel(dt);
                // The incoming ToUserName is the account id and FromUserName is the sender's
                // openid. Every reply method below receives them in that order, as its from and to
                // parameters.
                string toUserName = model.ToUserName;//服务号
                string fromUserName = model.FromUserName;//用户openid
                // Types and events are compared case-insensitively through ToLower. Branches with
                // empty bodies fall through to the final empty reply.
                if (model.MsgType.ToLower() == "text")
                {
                    return ReplyTextMsg(dt, toUserName, fromUserName);
                }
                else if (model.MsgType.ToLower() == "image") { }
                else if (model.MsgType.ToLower() == "voice") { }
                else if (model.MsgType.ToLower() == "video") { }
                else if (model.MsgType.ToLower() == "shortvideo") { }
                else if (model.MsgType.ToLower() == "location") { }
                else if (model.MsgType.ToLower() == "link") { }
                //事件消息,如订阅、扫描、菜单等事件
                else if (model.MsgType.ToLower() == "event" && model.Event.ToLower() == "subscribe")
                {
                    // The follower record is updated before the reply is built. The work is handed
                    // to AsynHelper.Invoke instead of running inline.
                    OnSubscribe(model, true);
                    string key = model.EventKey;
                    // A subscribe through a parameterized code carries the scene as EventKey with
                    // a qrscene_ prefix. For example, qrscene_42 becomes scene 42, which is
                    // handled as a new follower with subscribe false.
                    if (key.StartsWith("qrscene_"))//带参数渠道推广码关注
                    {
                        return ReplyRQCodeMsg(key.Replace("qrscene_", ""), toUserName, fromUserName, false);
                    }
                    // A plain subscribe without a scene gets the standard welcome text.
                    return ReplySubscribeMsg(toUserName, fromUserName);
                }
                else if (model.MsgType.ToLower() == "event" && model.Event.ToLower() == "unsubscribe")
                {
                    // Unsubscribe only records the state change and sends no reply.
                    OnSubscribe(model, false);
                }
                else if (model.MsgType.ToLower() == "event" && model.Event.ToLower() == "scan")
                {
                    // A scan by an existing follower carries the bare scene id, so it is passed
                    // unchanged with subscribe true.
                    return ReplyRQCodeMsg(model.EventKey, toUserName, fromUserName, true);
                }
                else if (model.MsgType.ToLower() == "event" && model.Event.ToLower() == "location") { }
                else if (model.MsgType.ToLower() == "event" && model.Event.ToLower() == "click") { }
                else if (model.MsgType.ToLower() == "event" && model.Event.ToLower() == "view") { }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogForFolder("wechat", "异常", ex.ToString());
            }
            return "";
        }

        /// <summary>
        /// 处理扫描二维码消息
        /// </summary>
        /// <returns>返回加密后Xml</returns>
        private string ReplyRQCodeMsg(string sceneId, string from, string to, bool subscribe)
        {
            // The scene record is looked up by id and its Type picks the case. from is the account
            // id and to is the user's openid, and subscribe is true for an existing follower's
            // scan and false for a new follow. The result stays empty when a case sends nothing or
            // Type matches no case.
            string result = "";
            string message = "";//反馈消息
            bool isRegisterScene = false;
            WeiXinRQCodeSceneViewModel rqCodeModel = accountService.GetWeiXinRQCodeSceneViewModel(sceneId);
            switch (rqCodeModel.Type)
            {
                case 1://二维码绑定关系注册用户
                    // The account service processes the binding and may return text through
                    // message. That text becomes the reply; without it, a new follower gets the
                    // welcome message and an existing follower gets nothing.
                    isRegisterScene = accountService.DealWeiXinSceneRQCode(sceneId, to, ref message);
                    if (!string.IsNullOrEmpty(message))
                    {
                        ReturnTextMessageModel modelInfo = new ReturnTextMessageModel(message, from, to);
                        result = modelInfo.ToXml();
                    }
                    else
                    {
                        if (!subscribe)
                        {
                            result = ReplySubscribeMsg(from, to);
                        }
                    }
                    break;
                // Only a successful registration triggers the inquiry notice; otherwise the case
                // does nothing.
                case 2://二维码注册为采购用户
                    isRegisterScene = accountService.DealWeiXinSceneRQCode(sceneId, to, ref message);
                    if (isRegisterScene)
                    {
                        // SceneReplyMsg is a comma-separated list of inquiry ids, and empty
                        // entries are dropped: "101,,102" gives 101 and 102. Each entry must parse
                        // as Int64, or the exception ends the handling.
                        string[] contents = rqCodeModel.SceneReplyMsg.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        List<string> ListProductName = new List<string>();
                        List<string> Listcascodes = new List<string>();
                        List<string> Listamounts = new List<string>();
                        string date = "";
                        string remark = "";
                        foreach (string item in contents)
                        {
                            // Names, CAS numbers and quantities are collected for every inquiry,
                            // but date and remark keep only the last inquiry's values.
                            InquiryContractViewModel modelInfo = inquiryService.GetInquiryContract(Convert.ToInt64(item));
                            date = modelInfo.InquiryDate.ToString("yyyy-MM-dd HH:mm");
                            remark = modelInfo.Remark;
                            ListProductName.Add(modelInfo.ProductName);
                            Listcascodes.Add(modelInfo.Cas);
                            Listamounts.Add(modelInfo.NumberOfInquiry);
                        }

                        // With products A and B and CAS numbers X and Y, the text lists A;B and
                        // then X;Y. The notice goes through WxApi.SendInquiryTempleteMessage to
                        // the user's openid, so result stays empty and no passive reply is
                        // returned.
                        string template_msg = "您询价的产品" + String.Join(";", ListProductName) + "，" + String.Join(";", Listcascodes) + "已经提交成功";
                        WxApi.SendInquiryTempleteMessage(to, "YOUR_TEMPLATE_ID",
                            "https://api.portal.example/Purchasehelper/Purchase/WaitQuote",
                            "", "", template_msg, "待报价", String.Join(";", Listamounts), date, "",
                            remark);
                    }
                    break;
                case 3://抽奖场景二维码绑定关系
                    // The activity binding is made only for a new follower, but the scratch-card
                    // invitation is returned either way.
                    if (!subscribe)
                    {
                        activityService.DealWeiXinActivitySceneRQCode(sceneId, to);
                    }
                    result = ActivityScratchReplyMsg(from, to);
                    break;
                case 4://随机验证码
                    if (!subscribe)
                    {
                        // This case passes the scene record's own SceneID, not the incoming
                        // sceneId string.
                        activityService.DealWeiXinActivitySceneRQCode(rqCodeModel.SceneID.ToString(), to);
                    }
                    Random copyrdm = new Random();
                    // Next(0, 50) yields 0 to 49, so CopyValidCode needs at least 50 entries. One
                    // entry is picked at random for each reply.
                    int copycoderdm = copyrdm.Next(0, 50);
                    string copyvali_code = BusinessConstant.CopyValidCode[copycoderdm];
                    ReturnTextMessageModel modelcopy = new ReturnTextMessageModel("感谢关注！验证码是：" + copyvali_code +
                    "\n\n我们提供以下服务：\n信息查阅，产品推广，采购，销售。", from, to);
                    result = modelcopy.ToXml();
                    break;
                case 5://随机验证码 + 带分享参数
                    // Account scene processing runs on every scan here, and its message is
                    // ignored. Only new followers are bound to the activity and get the thanks
                    // prefix; existing followers get the code alone.
                    accountService.DealWeiXinSceneRQCode(sceneId, to, ref message);
                    if (!subscribe)
                    {
                        activityService.DealWeiXinActivitySceneRQCode(rqCodeModel.SceneID.ToString(), to);
                    }
                    Random rdm5 = new Random();
                    int coderdm5 = rdm5.Next(0, 50);
                    string vali_code5 = BusinessConstant.CopyValidCode[coderdm5];
                    ReturnTextMessageModel msg5 = new ReturnTextMessageModel((subscribe ? "" : "感谢关注！") + "验证码是：" + vali_code5 +
                    "\n\n我们提供以下服务：\n信息查阅，产品推广，采购，销售。", from, to);
                    result = msg5.ToXml();
                    break;
            }
            return result;
        }


        /// <summary>
        /// 处理刮刮卡消息
        /// </summary>
        /// <returns>返回加密后Xml</returns>
        private string ActivityScratchReplyMsg(string from, string to)
        {
            // Fixed scratch-card invitation with an activity link, built with the from/to pair
            // passed in. It is used by scene case 3.
            ReturnTextMessageModel modelInfo = new ReturnTextMessageModel("轻轻一刮，“豪礼”带回家！\n\n ZenmeTro抽奖活动开始啦\n\n" +
                "<a href=\"http://api.portal.example/Activity/Scratch/Index\">点击这里马上参加</a>。\n\n" +
                "中奖后请到ZenmeTro展位（展位号：W4D58）领取奖品，奖品仅限于展会现场领取。", from, to);
            return modelInfo.ToXml();
        }

        /// <summary>
        /// 处理关注微信消息
        /// </summary>
        /// <returns>返回加密后Xml</returns>
        private string ReplySubscribeMsg(string from, string to)
        {
            // Standard welcome text with links for publishing products and posting inquiries. It
            // is used for plain subscribes and for new followers in scene case 1 when the account
            // service returns no message.
            ReturnTextMessageModel model = new ReturnTextMessageModel("hello，欢迎您的到来！\n\n\n点开底部三个按钮可查看更多精彩！\n" +
                " →<a href=\"https://api.portal.example/PurchaseHelper/Sales/AddProduct\"> 发布产品点这里</a>：最全求购信息抢先知" +
                "  你比同行快了不只一点点\n →<a href=\"https://api.portal.example/PurchaseHelper/Purchase/AddInquiry\">找原料点这里</a>：优质产品价格更优惠" +
                "  全程交易保障让你更安心\n\n\n更多详情请您登陆官网：\n http://www.portal.example/ProductIndex.aspx", from, to);
            return model.ToXml();
        }

        /// <summary>
        /// 处理文本消息
        /// </summary>
        /// <returns>返回加密后Xml</returns>
        private string ReplyTextMsg(DataTable dt, string from, string to)
        {
            // The rules below are tried in order and the first match wins. For example, text
            // containing both 报名 and 订单 gets the sign-up reply, not the contact reply.
            RecevTextMessageModel modelrv = this.ConvertRecevTextMessageModel(dt);
            if (modelrv.Content == "有事")//在这里做回复文本消息的处理
            {
                ReturnTextMessageModel model = new ReturnTextMessageModel("有什么事吗", from, to);
                return model.ToXml();
            }
            if (modelrv.Content.Contains("报名"))//在这里做回复文本消息的处理
            {
                string applyContent = "是否想要参加《企业专访》活动？请点击下方链接报名。\n 报名链接：\n http://forms.portal.example/apply";
                ReturnTextMessageModel model = new ReturnTextMessageModel(applyContent, from, to);
                return model.ToXml();
            }
            if (modelrv.Content.Contains("专访"))//在这里做回复文本消息的处理
            {
                string visitcontent = "是否想要参加《企业专访》活动？请点击下方链接报名。\n 报名链接：\n http://forms.portal.example/apply";
                ReturnTextMessageModel model = new ReturnTextMessageModel(visitcontent, from, to);
                return model.ToXml();
            }
            // Any one of these four keywords anywhere in the text gets the hotline and support
            // reply.
            if (modelrv.Content.Contains("联系方式") || modelrv.Content.Contains("产品查询") || modelrv.Content.Contains("订单")
                || modelrv.Content.Contains("采购"))
            {
                string customercontent = "订购产品请拨打400-000-0000 \n 查询产品登录官网 \n http://www.portal.example \n 如需帮助，请添加客服qq：123456789咨询。";
                ReturnTextMessageModel modelcustomer = new ReturnTextMessageModel(customercontent, from, to);
                return modelcustomer.ToXml();
            }
            if (modelrv.Content.Contains("验证码"))//在这里做回复文本消息的处理
            {
                Random copyrdm = new Random();
                int copycoderdm = copyrdm.Next(0, 50);
                string copyvali_code = BusinessConstant.CopyValidCode[copycoderdm];
                string copyvisitcontent = @"感谢关注！验证码是：" + copyvali_code + "\n\n我们提供以下服务：\n信息查阅，产品推广，采购，销售。";
                ReturnTextMessageModel copyvalicode_modelcopy = new ReturnTextMessageModel(copyvisitcontent, from, to);
                return copyvalicode_modelcopy.ToXml();
            }
            // The match trims and ignores case, so " tdbj " also unsubscribes. The user's openid
            // is passed with message type 1, and the reply reports success or failure.
            if (modelrv.Content.Trim().ToUpper() == "TDBJ")
            {
                string visitcontent = "已成功退订报价提醒消息,如需重新订阅请前往公众号<a href=\"https://api.portal.example/Account/Index?identity=Supplier\">个人中心</a>设置";
                //退订供应商通知
                bool sign = UnSubscribeMsg(to, 1);
                if (sign)
                {
                    visitcontent = "已成功退订报价提醒消息,如需重新订阅请前往公众号<a href=\"https://api.portal.example/Account/Index?identity=Supplier\">个人中心</a>设置";
                }
                else
                {
                    visitcontent = "退订报价提醒消息失败";
                }
                ReturnTextMessageModel model = new ReturnTextMessageModel(visitcontent, from, to);
                return model.ToXml();
            }
            else//工作日非工作时间回复
            {
                // Other text is answered only on a work day, as judged by
                // DateTimeExtend.IsWorkDay, and only outside 08:30–17:30 local time. At 18:00 or
                // 07:00 the user gets the hotline text; at 10:00, at exactly 17:30 or on a
                // non-work day the reply is empty.
                if (DateTimeExtend.IsWorkDay(DateTime.Now))
                {
                    DateTime nowtime = DateTime.Now;
                    if (nowtime > new DateTime(nowtime.Year, nowtime.Month, nowtime.Day, 17, 30, 0)
                        ||
                        nowtime < new DateTime(nowtime.Year, nowtime.Month, nowtime.Day, 8, 30, 0)
                        )
                    {
                        ReturnTextMessageModel model_reply1 = new ReturnTextMessageModel("产品推广、查询、订购请拨打400-000-0000！\n 如需帮助，请添加客服qq：123456789咨询。", from, to);

                        return model_reply1.ToXml();
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Builds a news reply holding one fixed article.
        /// </summary>
        private string Reply5Service(string from, string to)
        {
            List<ReturnArticle> listArticle = new List<ReturnArticle>();
            listArticle.Add(new ReturnArticle() { Description = "参与zenmetro集五“服”活动，福卡换礼品，就有机会获得小米蓝牙耳机哦！", PicUrl = "https://api.portal.example/Content/images/Expo/2019/2019_5service_share.jpg", Title = "不过年也扫福 | 快来CPHI展会参与集五“服”活动吧！", Url = "https://mp.weixin.qq.com/s/rfVDV_PaUVsncwh_4LsbfA" });
            ReturnNewsMessageModel model = new ReturnNewsMessageModel(listArticle, from, to);
            return model.ToXml();
        }

        /// <summary>
        /// Builds a news reply holding one fixed voting article.
        /// </summary>
        private string voteReply(string from, string to)
        {
            List<ReturnArticle> listArticle = new List<ReturnArticle>();
            listArticle.Add(new ReturnArticle() { Description = "评选活动火热进行中，快来为你喜爱的品牌投票吧！投票结束后还可抽奖领好礼，中奖率100%哦。另外，还可进群瓜分万元红包！", PicUrl = "https://api.portal.example/images/vote_third.jpg", Title = "年终盛典丨2018ZenmeTro优质供应商评选活动投票开始啦！", Url = "https://mp.weixin.qq.com/s/ey6CZmAf7kYvYnaatGrUiA" });
            ReturnNewsMessageModel model = new ReturnNewsMessageModel(listArticle, from, to);
            return model.ToXml();
        }

        /// <summary>
        /// Copies Content and MsgId from the first row when those columns exist. A missing or empty
        /// table returns null.
        /// </summary>
        private RecevTextMessageModel ConvertRecevTextMessageModel(DataTable dt)
        {
            RecevTextMessageModel model = new RecevTextMessageModel();
            if (dt == null || dt.Rows.Count == 0)
                return null;
            DataRow dr = dt.Rows[0];
            if (dt.Columns.Contains("Content"))
            {
                model.Content = dr["Content"].ToString();
            }
            if (dt.Columns.Contains("MsgId"))
            {
                model.MsgId = dr["MsgId"].ToString();
            }
            return model;
        }

        /// <summary>
        /// Copies the routing fields from the first row; a missing column leaves its property null.
        /// This matters because HandlerMessage calls ToLower on MsgType and Event and StartsWith on
        /// EventKey.
        /// </summary>
        private HandlerModel ConvertToHandlerModel(DataTable dt)
        {
            HandlerModel model = new HandlerModel();
            if (dt == null || dt.Rows.Count == 0)
                return null;
            DataRow dr = dt.Rows[0];
            if (dt.Columns.Contains("MsgType"))
            {
                model.MsgType = dr["MsgType"].ToString();
            }
            if (dt.Columns.Contains("Event"))
            {
                model.Event = dr["Event"].ToString();
            }
            if (dt.Columns.Contains("EventKey"))
            {
                model.EventKey = dr["EventKey"].ToString();
            }
            if (dt.Columns.Contains("ToUserName"))
            {
                model.ToUserName = dr["ToUserName"].ToString();
            }
            if (dt.Columns.Contains("FromUserName"))
            {
                model.FromUserName = dr["FromUserName"].ToString();
            }
            return model;
        }

        /// <summary>
        /// Public hook that GetUserInfo calls with a fetched user. By default it saves the user
        /// through Tools.SaveWeiXinUserStore, and assigning another delegate changes what happens
        /// after every fetch.
        /// </summary>
        public static Action<WeiXinUserModel> OnGetUserInfoSuccess = (model) =>
        {
            Tools.SaveWeiXinUserStore(model);
        };

        /// <summary>
        /// On subscribe, fetches the user's profile, which then flows into OnGetUserInfoSuccess. On
        /// unsubscribe, it saves a record with subscribe 0 for the openid without calling the API.
        /// </summary>
        private static Action<HandlerModel, bool> OnSubscribe = (model, isSubscribe) =>
        {
            Action task = () =>
            {
                if (isSubscribe)
                {
                    GetUserInfo(model.FromUserName);
                }
                else
                {
                    Tools.SaveWeiXinUserStore(new WeiXinUserModel { subscribe = 0, openid = model.FromUserName });
                }
            };
            AsynHelper.Invoke(task);
        };

        public static void GetUserInfo(string openId)
        {
            // The host comes from the WeiXinApiHost app setting, and the token and openid fill the
            // query string.
            string url = string.Format(System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/user/info?access_token={0}&openid={1}&lang=zh_CN",
                WxMpConfig.WXAccessToken, openId);
            try
            {
                //从指定 URI 创建 WebRequest 实例(webrequest和HttpWebRequest有什么区别请自己查一下)  
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                WebResponse webResponse = webRequest.GetResponse();//发送请求并接受返回数据  
                string res = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();
                WeiXinUserModel model = JsonConvert.DeserializeObject<WeiXinUserModel>(res);
                // A response without an openid, such as an error object, is logged instead of
                // stored.
                if (model != null && !string.IsNullOrEmpty(model.openid))
                {
                    OnGetUserInfoSuccess(model);
                }
                else
                {
                    WxMpConfig.WriteTrace("GetUserInfoError:" + res);
                }
            }
            catch (Exception ex)
            {
                // Network and parsing failures are logged with their message only; the caller is
                // not told.
                WxMpConfig.WriteTrace("GetUserInfoException" + ex.Message);
            }
        }
        /// <summary>
        /// Posts the menu as UTF-8 JSON. The reply is read as string pairs: errcode 0 means
        /// success, any other code logs errmsg, and a reply without both keys is logged whole.
        /// </summary>
        public static void CreateMenu(WxMenuModel menu)
        {
            string access_token = WxMpConfig.WXAccessToken;
            string url = string.Format(System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/menu/create?access_token={0}", access_token);
            try
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(menu));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "Post";
                // ContentLength is set from the byte count before the body stream is opened and
                // written.
                request.ContentLength = data.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                    requestStream.Close();
                }
                //从指定 URI 创建 WebRequest 实例(webrequest和HttpWebRequest有什么区别请自己查一下)  
                WebResponse webResponse = request.GetResponse();//发送请求并接受返回数据  
                string res = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();
                WxMpConfig.WriteTrace("CreateMenu:" + res);
                Dictionary<string, string> resDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(res);
                if (resDic != null && resDic.ContainsKey("errcode") && resDic.ContainsKey("errmsg"))
                {
                    int errcode = -1;
                    int.TryParse(resDic["errcode"], out errcode);
                    string errmsg = resDic["errmsg"];
                    if (errcode != 0)
                    {
                        WxMpConfig.WriteTrace("CreateMenuError:" + errmsg);
                    }
                }
                else
                {
                    WxMpConfig.WriteTrace("CreateMenu:" + JsonConvert.SerializeObject(resDic));
                }
            }
            catch (Exception ex)
            {
                WxMpConfig.WriteTrace("CreateMenuException" + ex.Message);
            }
        }

        /// <summary>
        /// Requests one page of up to 20 news materials starting at offset start, so start 0 and
        /// then start 20 walks the list. A reply with total_count is saved through Tools, and any
        /// other reply is logged. The raw response text is returned either way, or the exception
        /// message on failure.
        /// </summary>
        public static string PullForeverSourceMaterial(int start)
        {
            string access_token = WxMpConfig.WXAccessToken;
            string url = string.Format(System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/material/batchget_material?access_token={0}", access_token);
            try
            {
                var data = new
                {
                    type = "news",
                    offset = start,
                    count = 20
                };
                byte[] datapost = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "Post";
                request.ContentLength = datapost.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(datapost, 0, datapost.Length);
                    requestStream.Close();
                }
                //从指定 URI 创建 WebRequest 实例(webrequest和HttpWebRequest有什么区别请自己查一下)  
                WebResponse webResponse = request.GetResponse();//发送请求并接受返回数据  
                string res = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();
                WxMpConfig.WriteTrace("PullForeverSourceMaterial:" + res);
                NewsForeverSourceMaterial model = JsonConvert.DeserializeObject<NewsForeverSourceMaterial>(res);
                if (model != null && !string.IsNullOrEmpty(model.total_count))
                {
                    Tools.SaveWeiXinNewsForeverSourceMaterial(model);
                }
                else
                {
                    Dictionary<string, string> resDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(res);
                    WxMpConfig.WriteTrace("PullForeverSourceMaterial:" + JsonConvert.SerializeObject(resDic));
                }

                return res;
            }
            catch (Exception ex)
            {
                WxMpConfig.WriteTrace("PullForeverSourceMaterialException" + ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// Deletes the custom menu with a GET request. A non-zero errcode or a reply without the
        /// expected keys is logged.
        /// </summary>
        public static void DeleteMenu()
        {
            string access_token = WxMpConfig.WXAccessToken;
            string url = string.Format(System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/menu/delete?access_token={0}", access_token);
            try
            {
                //从指定 URI 创建 WebRequest 实例(webrequest和HttpWebRequest有什么区别请自己查一下)  
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                WebResponse webResponse = webRequest.GetResponse();//发送请求并接受返回数据  
                string res = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();
                Dictionary<string, string> resDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(res);
                if (resDic != null && resDic.ContainsKey("errcode") && resDic.ContainsKey("errmsg"))
                {
                    int errcode = -1;
                    int.TryParse(resDic["errcode"], out errcode);
                    string errmsg = resDic["errmsg"];
                    if (errcode != 0)
                    {
                        WxMpConfig.WriteTrace("DeleteMenuError:" + errmsg);
                    }
                }
                else
                {
                    WxMpConfig.WriteTrace("DeleteMenu:" + JsonConvert.SerializeObject(resDic));
                }
            }
            catch (Exception ex)
            {
                WxMpConfig.WriteTrace("DeleteMenuException" + ex.Message);
            }
        }

        /// <summary>
        /// Creates a temporary QR code for an integer scene, valid for expire_seconds; the default
        /// 24 × 3600 is 86400 seconds. On success it returns the ticket, otherwise the raw response
        /// or the exception message, so the string alone does not tell which happened.
        /// </summary>
        public static string CreateQRCodeByScene(int id, int expire_seconds = 24 * 3600)
        {
            string access_token = WxMpConfig.WXAccessToken;
            string url = string.Format(System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/qrcode/create?access_token={0}", access_token);
            try
            {
                var data = new
                {
                    expire_seconds = expire_seconds,
                    action_name = "QR_SCENE",
                    action_info = new
                    {
                        scene = new
                        {
                            scene_id = id
                        }
                    }
                };
                byte[] datapost = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "Post";
                request.ContentLength = datapost.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(datapost, 0, datapost.Length);
                    requestStream.Close();
                }
                //从指定 URI 创建 WebRequest 实例(webrequest和HttpWebRequest有什么区别请自己查一下)  
                WebResponse webResponse = request.GetResponse();//发送请求并接受返回数据  
                string res = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();
                WxMpConfig.WriteTrace("CreateQRCodeByScene:" + res);
                Dictionary<string, string> resDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(res);
                if (resDic != null && resDic.ContainsKey("ticket"))
                {
                    return resDic["ticket"];
                }
                else
                {
                    WxMpConfig.WriteTrace("CreateQRCodeBySceneError:" + JsonConvert.SerializeObject(resDic));
                }
                return res;
            }
            catch (Exception ex)
            {
                WxMpConfig.WriteTrace("CreateQRCodeBySceneException" + ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// String-scene variant using QR_LIMIT_STR_SCENE, which sends no expiry. It returns the
        /// ticket, the raw response or the exception message in the same way as the integer
        /// version.
        /// </summary>
        public static string CreateQRCodeByScene(string id)
        {
            string access_token = WxMpConfig.WXAccessToken;
            string url = string.Format(System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/qrcode/create?access_token={0}", access_token);
            try
            {
                var data = new
                {
                    action_name = "QR_LIMIT_STR_SCENE",
                    action_info = new
                    {
                        scene = new
                        {
                            scene_str = id
                        }
                    }
                };
                byte[] datapost = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "Post";
                request.ContentLength = datapost.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(datapost, 0, datapost.Length);
                    requestStream.Close();
                }
                WebResponse webResponse = request.GetResponse();//发送请求并接受返回数据  
                string res = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();
                WxMpConfig.WriteTrace("CreateQRCodeByScene:" + res);
                Dictionary<string, string> resDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(res);
                if (resDic != null && resDic.ContainsKey("ticket"))
                {
                    return resDic["ticket"];
                }
                else
                {
                    WxMpConfig.WriteTrace("CreateQRCodeBySceneError:" + JsonConvert.SerializeObject(resDic));
                }
                return res;
            }
            catch (Exception ex)
            {
                WxMpConfig.WriteTrace("CreateQRCodeBySceneException" + ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// Downloads the media item with media_id to localPath through ImgHelper and returns
        /// ImgHelper's result.
        /// </summary>
        public static bool GetTemporaryMaterialImgToLocal(string media_id, string localPath)
        {
            string access_token = WxMpConfig.WXAccessToken;
            string url = string.Format(System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/media/get?access_token={0}&media_id={1}", access_token, media_id);
            return ImgHelper.DownLoadImgToLocal(url, localPath);
        }

        /// <summary>
        /// 退订消息推送
        /// </summary>
        /// <param name="openId"></param>
        /// <param name="msgType"></param>
        /// <returns></returns>
        private bool UnSubscribeMsg(string openId, int msgType)
        {
            // Sets message type msgType to 0 for the openid through SubscribeMsg. The returned
            // value is ignored, so true means only that no exception was thrown.
            try
            {
                var sign = accountService.SubscribeMsg(openId, msgType, 0);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
