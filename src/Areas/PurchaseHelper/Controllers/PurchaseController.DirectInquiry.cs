/*
 * Handles direct-sale purchase inquiries. It notifies suppliers through WeChat template messages,
 * emails suppliers and records each send, renders the add-inquiry form, and turns a posted JSON
 * inquiry into a saved inquiry. Every path reads and writes through _InquiryService, keyed by the
 * inquiry id and the logged-in UserName. The supplier lists and the inquiry contract are loaded
 * once per call and then reused for each supplier.
 */
using WeiXinApi = Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Models.Purchase;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Product.Repository;
using Com.ZenmeTro.Service.Interfaces;
using System;
using System.Web.Mvc;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.M.WebStore.App_Start;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json.Linq;
using StructureMap;

using Com.ZenmeTro.Infrastructure;
using System.Web.UI;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.ViewModels.Enum;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    public partial class PurchaseController : WechatController
    {
        /// <summary>
        /// 通过微信公众号向供应商发送消息
        /// </summary>
        /// <param name="inquiryId">询单id</param>
        [NeedLogin]
        public void SendWechatPublicMessage(long inquiryId)
        {
            // The service chooses the suppliers from the inquiry id and the current user. An empty
            // list returns before the inquiry contract is loaded.
            IList<WeiXinUserStoreViewModel> suppliers = _InquiryService.GetSendWechatPublicMessageSupplier(inquiryId, UserName);
            if (suppliers.Count == 0)
            {
                return;
            }
            // The contract is loaded once and shared by every supplier's message.
            InquiryContractViewModel inquiry = _InquiryService.GetInquiryContract(inquiryId);
            foreach (var supplier in suppliers)
            {
                // Each supplier gets one template message addressed by its openid. Items are
                // written as number plus unit name and joined by commas, so items (5, "kg") and
                // (2, "g") give "5kg,2g". CAS and product name are likewise joined by a comma.
                string response = WeiXinApi.WxApi.SendInquiryTempleteMessage(supplier.openid
                                            , "WECHAT_TEMPLATE_ID_PLACEHOLDER"
                                            , "https://api.purchase-portal.example/PurchaseHelper/Sales/InquiryOrderManager_WaitQuatation"
                                            , ""
                                            , ""
                                            , "您好，您有一个新询价单需要处理"
                                            , "委托采购帮询价"
                                            , inquiry.InquiryDate.ToString("yyyy-MM-dd HH:mm:ss")
                                            , inquiry.Cas + "," + inquiry.ProductName
                                            , string.Join(",", inquiry.Items.Select(o => o.Number.ToString() + o.Unit.Name).ToArray())
                                            , "点击本条信息可进行报价、查看询价信息、取消询价单等操作");
                // The reply is parsed as a flat JSON object whose values are strings.
                Dictionary<string, string> result = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
            }
        }

        /// <summary>
        /// 向供应商发送邮件
        /// </summary>
        private void SendEmail(long inquiryId)
        {
            // The four configured values (interval days, daily maximum, reset days, maximum
            // number) are passed to the service, which uses them when choosing which suppliers
            // receive mail.
            IList<MatchResourceOfInquiryViewModel> suppliers = _InquiryService.GetSendEmailSupplier(inquiryId, WebConfig.IntervalDays, WebConfig.MaximumDaily, WebConfig.ResetDays, WebConfig.MaximumNumber);
            if (suppliers.Count == 0)
            {
                return;
            }
            InquiryContractViewModel inquiry = _InquiryService.GetInquiryContract(inquiryId);
            //定义发送邮件参数
            List<EmailInof> list = new List<EmailInof>();
            foreach (var supplier in suppliers)
            {
                // A supplier with an empty email address gets no mail entry.
                if (supplier.EmailOfSupplier.Length == 0)
                {
                    continue;
                }
                EmailInof emailInof = new EmailInof();
                emailInof.SupplierUserName = supplier.ContactOfSupplier;
                emailInof.EmailVerificationCode = supplier.EmailVerificationCode;
                emailInof.MailTo = supplier.EmailOfSupplier;
                emailInof.CAS = inquiry.Cas;
                emailInof.ReceivingAddress = inquiry.ReceiveAddress;
                // Demand is built from each item's string form, with a comma after each one.
                foreach (var item in inquiry.Items)
                {
                    emailInof.Demand += item;
                    emailInof.Demand += ",";
                }
                // The final separator is dropped, so "A,B," becomes "A,B".
                if (emailInof.Demand.EndsWith(","))
                {
                    emailInof.Demand = emailInof.Demand.Substring(0, emailInof.Demand.LastIndexOf(","));
                }
                emailInof.ProductName = inquiry.ProductName;
                emailInof.PersonOfInquiry = inquiry.PersonOfInquiry;

                list.Add(emailInof);
            }
            //发送邮件
            var res = SendEmailHelper.SendEmail(list);

            // One send record is built from that result and stored through AddSupplierSendEmail,
            // with an empty file name and any error message kept.
            SupplierSendEmailViewModel vo = new SupplierSendEmailViewModel();
            vo.FromUserName = WebConfig.FromUserName;
            vo.IsSend = res.Result;
            vo.MailBody = res.MailBody;
            vo.MailSubject = res.MailSubject;
            vo.MailTo = res.MailTo;
            vo.ToUserName = res.SupplierUserName;
            vo.StrFileName = "";
            vo.ErrorMessage = res.ErrorMessage;
            _InquiryService.AddSupplierSendEmail(vo);
        }
        /// <summary>
        /// 直销 添加询价
        /// </summary>
        /// <param name="source">来源商0：大订单，1：中订单，2：小订单, 100：风影风起，3001：PC, 3002：手机, 3003：小程序, 3004：APP,DirectOrder:直售</param>
        [NeedLogin]
        public ActionResult AddDirectInquiry(decimal deposit = 0, string supplyname = "", string sourcetype = "6", string cbsid = "", string usercode = "", string productname = "", string cas = "", string cbnumber = "", string source = "DirectOrder", string provincecname = "")
        {
            // Every '@' in the user code is turned back into '+' before the code is shown or used
            // for lookups; for example "ab@c" becomes "ab+c".
            usercode = usercode.Replace("@", "+");
            ViewBag.deposit = deposit;
            ViewBag.supplyname = supplyname;
            ViewBag.sourcetype = sourcetype;
            ViewBag.cbsid = cbsid;
            ViewBag.code = usercode;
            // Product name and CAS are trimmed of whitespace before they reach the form.
            ViewBag.productname = productname.TrimWhiteSpace();
            ViewBag.cas = cas.TrimWhiteSpace();
            ViewBag.cbnumber = cbnumber;
            ViewBag.source = source;
            ViewBag.provincecname = provincecname;
            ViewBag.UserName = UserName;
            var units = _InquiryService.GetPackAgeUnits();
            var goodsRecipientAddress = _IGoodsRecipientAddressService.GetAll(UserName);
            GoodsRecipientAddressViewModel defaultgoodsRecipientAddress = null;
            // The default address is the first one flagged Default. It stays null when the user
            // has no addresses or none is flagged.
            if (goodsRecipientAddress != null && goodsRecipientAddress.Count > 0)
            {
                defaultgoodsRecipientAddress = goodsRecipientAddress.FirstOrDefault(o => o.Default);
            }
            ViewBag.Units = units;
            ViewBag.DefaultGoodsRecipientAddress = defaultgoodsRecipientAddress;
            DirectSalesProductSearch productSearch = new DirectSalesProductSearch();

            // Supply info and product spec are both looked up by cbnumber and the converted user
            // code.
            ViewBag.SupplyInfo = productSearch.GetSupplyInfo(cbnumber, usercode);
            ViewBag.ProductSpec = productSearch.GetProductSpec(cbnumber, usercode);
            return View();
        }

        /// <summary>
        /// 委托询单-直销订单报价
        /// </summary>
        /// <param name="str">直销产品用到的json</param>
        [HttpPost]
        public ActionResult DelegateInquiryDirectOrder(string str)
        {
            try
            {
                // This action has no NeedLogin attribute, so a missing login is reported here as a
                // JSON failure with the message 未登录.
                if (string.IsNullOrEmpty(UserName))
                {
                    return Content(JsonConvert.SerializeObject(new AddInquiryResponse(false) { Msg="未登录"}));
                }
                // The posted JSON is read into DirectOrderInquiryInfo. Any exception from here to
                // the end falls to the catch block and its generic response.
                DirectOrderInquiryInfo inquiry = JsonConvert.DeserializeObject<DirectOrderInquiryInfo>(str);
                var DesEncrypt = new DesEncrypt();
                // The remark is content-encoded, and the posted Code is decrypted before it is
                // stored as UserCode.
                InquiryViewModel vo = new InquiryViewModel()
                {
                    ProductName = inquiry.ProductName.TrimWhiteSpace(),
                    Cas = inquiry.Cas.TrimWhiteSpace(),
                    CityId = inquiry.CityId,
                    Remark = StringExtend.ContentEncode(inquiry.Remark),
                    PublishContact = inquiry.PublicContract,
                    InquiryOperator = UserName,
                    UISource = inquiry.Source,
                    InvoiceTypeId = inquiry.InvoiceTypeID,
                    UserCode = DesEncrypt.Decrypt(inquiry.Code, "DES_KEY_PLACEHOLDER"),
                    Qty = inquiry.Qty,
                    Price=inquiry.Price,
                    SourceType = inquiry.SourceType,
                    Deposit = inquiry.Deposit,
                    OriginalId = inquiry.OriginalId,
                    Purity = inquiry.Purity.TrimWhiteSpace(),
                    BrandId = inquiry.BrandID,
                    BrandProductPackAgeId = inquiry.BrandProductPackageId,
                };
                // Each posted item becomes an inquiry item whose unit is wrapped in a
                // PackAgeUnitOfInquiryProductViewModel, with null as the second argument.
                foreach (var item in inquiry.Items)
                {
                    vo.Items.Add(new InquiryItemViewModel()
                    {
                        Number = item.Number,
                        Unit = new PackAgeUnitOfInquiryProductViewModel(item.Unit,null),
                    });
                }
                // When CBNumber is empty, it is looked up from the CAS and the product name.
                if (string.IsNullOrEmpty(vo.CBNumber))
                {
                    vo.CBNumber = _productCbnumberService.GetCBNumber(vo.Cas, vo.ProductName);
                }
                // The service saves the inquiry and returns a response carrying IdOfInquiry, which
                // is used to reload the contract.
                var res = _InquiryService.AddDirectOrderInquiry(vo, UserName);//添加报价，回填合同id
                //添加一个报价
                    var contract = _InquiryService.GetInquiryContract(res.IdOfInquiry);
                    // Takes the first quotation contract and, within it, the first item whose
                    // IsTax matches whether an invoice was asked for. For example, InvoiceTypeID
                    // equal to 不开发票 selects the item with IsTax false, and any other invoice type
                    // selects the taxed item.
                    res.PackageId = contract.QuotationContract.FirstOrDefault().Items.FirstOrDefault(o => o.IsTax == (inquiry.InvoiceTypeID != (int)InvoiceTypeEnum.不开发票)).Id;
                return Content(JsonConvert.SerializeObject(res));
            }
            catch (Exception ex)
            {
                // The failure is logged under the "Inquiry" folder with the user name, the
                // exception text and the raw posted JSON. The client receives only a fixed failure
                // message.
                LogHelper.WriteLogForFolder("Inquiry", "直销询价发生异常_" + UserName, ex.ToString() + "\n" + str);
                return Content(JsonConvert.SerializeObject(new AddInquiryResponse(false) { Msg = "添加询价发生异常" }));
            }
        }
    }
}
