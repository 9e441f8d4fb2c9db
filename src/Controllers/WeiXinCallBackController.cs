/*
 * Serves HTTP endpoints for a WeChat official account. The message callbacks hand the whole
 * request context to a WxMpHandler instance and return whatever text it produces. The other
 * actions are manually triggered admin operations: they read static values on WxMpConfig or call
 * static WxMpHandler methods for menus, materials, QR codes and user info. Only the user-info
 * action uses the injected member service. Every action carries the same SupportGobalization
 * pattern accepting five language codes.
 */
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Member;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    /// <summary>
    /// 微信CallBack相关Api
    /// </summary>
    [NoOverWriteAttibute]
    public class WeiXinCallBackController : Controller
    {
         /// <summary>
         /// Set once by the constructor through dependency injection and read only by
         /// GetWXUserInfo.
         /// </summary>
         private readonly IMemberService _memberService;
          
        public WeiXinCallBackController(IMemberService memberService)
        {
            _memberService = memberService;
        }
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
       
        public ActionResult WXCallBack_Token()
        {
            // Any exception from building the handler or producing the reply is logged to the
            // wechat folder and answered with an empty body. The caller then gets a normal content
            // response rather than an error page.
            try
            {
                WxMpHandler wxMpHandler = new WxMpHandler(this.HttpContext);
                string returnMsg = wxMpHandler.SendMsg();
                return Content(returnMsg);
            }
            catch (Exception e)
            {
                LogHelper.WriteLogForFolder("wechat", "异常", e.ToString());
                return Content("");
            }
        }

        #region CallBack
        /// <summary>
        /// 微信收发消息
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult WXCallBack()
        {

            // Same flow as WXCallBack_Token but without the try/catch, so an exception here goes
            // to MVC's normal error handling instead of being logged and swallowed.
            WxMpHandler wxMpHandler = new WxMpHandler(this.HttpContext);
            string returnMsg = wxMpHandler.SendMsg();
            return Content(returnMsg); 
        }

        /// <summary>
        /// 获取WXAccessToken
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetAccessToken()
        {
            // The timestamp uses a 24-hour pattern, so a fetch at 2:05 pm shows as 14:05:00.
            // AllowGet is required because MVC's Json result rejects GET requests by default.
            string accessToken = WxMpConfig.WXAccessToken;
            DateTime lastGetTokenAt = WxMpConfig.lastGetTokenAt;
            return Json(new { accessToken = accessToken, lastGetTokenAt = lastGetTokenAt.ToString("yyyy-MM-dd HH:mm:ss") }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获取WXJsapiTicket
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetJsApiTicket()
        {
            // Returns the ticket and the time it was last fetched, using the same 24-hour format
            // and GET allowance as GetAccessToken.
            string jsApiTicket = WxMpConfig.WXJsApiTicket;
            DateTime lastGetTicketAt = WxMpConfig.lastGetTicketAt;
            return Json(new { accessToken = jsApiTicket, lastGetTicketAt = lastGetTicketAt.ToString("yyyy-MM-dd HH:mm:ss") }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 创建菜单
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult WXCallCreateMenu()
        {
            // The menu is rebuilt from literals on every call. It has three top-level buttons
            // holding five, four and four view-type sub buttons, and each sub button opens its url
            // and has its own key.
            WxMenuModel wxMenuModel = new WxMenuModel();
            MainMenuModel mainMenu1 = new MainMenuModel();
            mainMenu1.name = "产品搜索";
            mainMenu1.sub_button = new List<CommonMenuModel>();
            mainMenu1.sub_button.Add(new CommonMenuModel() { key = "first1", name = "试剂商城", type = "view", url = "https://m.store.example/DirectSalesProductGuide.aspx" });
            mainMenu1.sub_button.Add(new CommonMenuModel() { key = "first2", name = "产品搜索", type = "view", url = "https://m.store.example/ProductIndex.aspx" });
            mainMenu1.sub_button.Add(new CommonMenuModel() { key = "first3", name = "采购帮", type = "view", url = "https://mp.weixin.qq.com/s/6cCdfq2bMKARPGV_wqVmsQ" });
            mainMenu1.sub_button.Add(new CommonMenuModel() { key = "first4", name = "产品推广", type = "view", url = "https://mp.weixin.qq.com/s/J3yJ8chUQk4M4_8aPtgmXg" });
            mainMenu1.sub_button.Add(new CommonMenuModel() { key = "first5", name = "《企业专访》", type = "view", url = "https://mp.weixin.qq.com/mp/homepage?__biz=MzU0MDMxNTYzOA==&hid=1&sn=d56e9c5f0581f933d4ea750bb6d0f287" });

            MainMenuModel mainMenu2 = new MainMenuModel();
            mainMenu2.name = "找原料";
            mainMenu2.sub_button = new List<CommonMenuModel>();
            mainMenu2.sub_button.Add(new CommonMenuModel() { key = "second1", name = "我是采购商", type = "view", url = "https://m.store.example/Account/Index?identity=Purchase" });
            mainMenu2.sub_button.Add(new CommonMenuModel() { key = "second2", name = "添加询价", type = "view", url = "https://m.store.example/PurchaseHelper/Purchase/AddInquiry" });
            mainMenu2.sub_button.Add(new CommonMenuModel() { key = "second3", name = "询价管理", type = "view", url = "https://m.store.example/PurchaseHelper/Purchase/AlreadyQuote" });
            mainMenu2.sub_button.Add(new CommonMenuModel() { key = "second4", name = "采购订单", type = "view", url = "https://m.store.example/PurchaseHelper/Purchase/AlreadyDeliveryPurchaseOrder" });
            MainMenuModel mainMenu3 = new MainMenuModel();
            mainMenu3.name = "卖产品";
            mainMenu3.sub_button = new List<CommonMenuModel>();
            mainMenu3.sub_button.Add(new CommonMenuModel() { key = "last1", name = "我是供应商", type = "view", url = "https://m.store.example/Account/Index?identity=Supplier" });
            mainMenu3.sub_button.Add(new CommonMenuModel() { key = "last2", name = "添加产品", type = "view", url = "https://m.store.example/PurchaseHelper/Sales/AddProduct" });
            mainMenu3.sub_button.Add(new CommonMenuModel() { key = "last3", name = "询盘管理", type = "view", url = "https://m.store.example/PurchaseHelper/Sales/InquiryOrderManager_WaitQuatation" });
            mainMenu3.sub_button.Add(new CommonMenuModel() { key = "last4", name = "销售订单", type = "view", url = "https://m.store.example/PurchaseHelper/Sales/WaitDeliverySaleOrder" });
            // List order is the order in which the top-level buttons are serialized and sent.
            wxMenuModel.button = new List<MainMenuModel>();
            wxMenuModel.button.Add(mainMenu1);
            wxMenuModel.button.Add(mainMenu2);
            wxMenuModel.button.Add(mainMenu3);
            // The response echoes the serialized menu model rather than anything from CreateMenu,
            // so it shows what was sent, not whether it was accepted.
            WxMpHandler.CreateMenu(wxMenuModel);
            return Content(JsonConvert.SerializeObject(wxMenuModel));
        }

        /// <summary>
        /// 删除菜单
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult WXCallDeleteMenu()
        {
            // The fixed message is returned without checking any outcome of DeleteMenu.
            WxMpHandler.DeleteMenu();
            return Content("已删除");
        }

        /// <summary>
        /// 拉取永久图文素材和永久图片素材
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult WXCallPullSourceMaterial(int start = 0)
        {
            // start defaults to 0 when the query omits it and is passed through unchanged. The
            // handler's text is returned verbatim.
            string result = WxMpHandler.PullForeverSourceMaterial(start);
            return Content(result);
        }

        /// <summary>
        /// 生成临时二维码
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult WXCallCreateQRCodeByScene(int sceneId = 1, int expire_seconds = 86400)
        {
            // When the query omits them, the defaults are scene 1 and 86400 seconds, which is 24
            // hours.
            string result = WxMpHandler.CreateQRCodeByScene(sceneId, expire_seconds);
            return Content(result);
        }

        /// <summary>
        /// 生成永久二维码
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult WXCallCreateQRCodeBySceneLimit(string sceneId)
        {
            // Uses the string overload with no expiry argument. If the query has no sceneId, null
            // is passed on as is.
            string result = WxMpHandler.CreateQRCodeByScene(sceneId);
            return Content(result);
        }
        /// <summary>
        /// 获取用户基本信息
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetWXUserInfo()
        {
            //拿到微信登录名
            var model = _memberService.GetWeiXinUserStore();
            // Makes one GetUserInfo call per stored user, one after another, and discards the
            // return values. An exception in any call ends the action before the reply. An empty
            // store goes straight to the completion message.
            foreach (var weiXinUser in model)
            {
                WxMpHandler.GetUserInfo(weiXinUser.openid);
            }
            return Content("完成!");
        }
        #endregion
    }
}
