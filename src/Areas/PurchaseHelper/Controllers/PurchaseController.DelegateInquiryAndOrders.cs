/*
 * Serves the purchase helper's inquiry and order pages: a single-inquiry form that works without
 * login, a bulk inquiry endpoint that reads text lines, a pass-through lookup of purity specs by
 * CAS, and lists of orders that are waiting for delivery, delivered or waiting for payment. The
 * inquiry actions check the input, pick an operator, get a product number and then call the
 * inquiry service, which does the saving. Each list action builds a pager from the page number. A
 * POST gets JSON rows and the pager, and any other method renders a view with the pager in
 * ViewBag. The service fields they call are shared across the partial controller.
 */
using AutoMapper;
using Com.ZenmeTro.EnterPrise.Repository;
using Com.ZenmeTro.Infrastructure.Domain;
using Com.ZenmeTro.Infrastructure.Manager;
using Com.ZenmeTro.Infrastructure.Repository;
using Com.ZenmeTro.Infrastructure.UnitOfWork;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.M.Model.Product;
using Com.ZenmeTro.M.WebStore.Models.Purchase;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.M.WebStore.WebBase.Result;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Member.Repository;
using Com.ZenmeTro.MDatabase;
using Com.ZenmeTro.Model;
using Com.ZenmeTro.Service.Impl;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Supplier.Management;
using Com.ZenmeTro.Transaction;
using Com.ZenmeTro.Transaction.Repository;
using Com.ZenmeTro.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    /// <summary>
    /// 采购
    /// </summary>
    public partial class PurchaseController : WechatController
    {
        #region 委托询价
        /// <summary>
        /// 免登录委托询价
        /// </summary>
        /// <returns></returns>
        public ActionResult DelegateInquiryNoSession()
        {
            // Logged-in users are sent to the full inquiry page, so the rest of this action only
            // runs when UserName is null or empty.
            if (!string.IsNullOrEmpty(UserName))
            {
                return Redirect("/PurchaseHelper/Purchase/AddInquiry");
            }

            IList<PackAgeUnitOfInquiryProductViewModel> units = _InquiryService.GetPackAgeUnits();//询价包装单位



            // UserName is null or empty here, so the address lookup runs with no user. A default
            // address is only kept if the service returns a list with an entry marked Default.
            IList<GoodsRecipientAddressViewModel> gList = _IGoodsRecipientAddressService.GetAll(UserName);//收货地址
            GoodsRecipientAddressViewModel dGoodsRecipientAddressViewModel = null;
            if (gList != null && gList.Count > 0)
            {
                dGoodsRecipientAddressViewModel = gList.FirstOrDefault(o => o.Default);
            }
            ViewBag.Units = units;
            ViewBag.DefaultGoodsRecipientAddress = dGoodsRecipientAddressViewModel;
            return View();

        }

        /// <summary>
        /// 免登录委托询价提交验证
        /// </summary>
        /// <param name="inquiryStr"></param>
        /// <param name="Contact">收货人</param>
        /// <param name="Mobile">手机号</param>
        /// <param name="QQ"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult DelegateInquiryNoSession(string inquiryStr, string Contact, string Mobile, string QQ)
        {
            bool valid = true;
            // The posted JSON carries all inquiry fields. The contact, mobile and QQ values arrive
            // as separate form parameters.
            InquiryViewModel addInquiryModel = JsonConvert.DeserializeObject<InquiryViewModel>(inquiryStr);

            // Trimmed before any check, so the emptiness and length tests below apply to the
            // cleaned values.
            addInquiryModel.ProductName = addInquiryModel.ProductName.TrimWhiteSpace();//去除空白字符
            addInquiryModel.Cas = addInquiryModel.Cas.TrimWhiteSpace();//去除空白字符
            addInquiryModel.Purity = addInquiryModel.Purity.TrimWhiteSpace();//去除空白字符
            addInquiryModel.Remark = addInquiryModel.Remark.TrimWhiteSpace();//去除空白字符


            // Errors are collected rather than returned at the first failure, so the user sees
            // every problem at once, joined by <br />.
            List<string> errorList = new List<string>();

            if (!string.IsNullOrEmpty(addInquiryModel.Cas))
            {
                // A CAS that passes IsCas is replaced by its ConvertToCas form. That form is what
                // gets stored and what the product-number lookup below receives.
                if (ProductCas.IsCas(addInquiryModel.Cas))
                {
                    addInquiryModel.Cas = ProductCas.ConvertToCas(addInquiryModel.Cas);
                }
                else
                {
                    valid = false;
                    errorList.Add("无效Cas");
                }
            }

            // Runs after the CAS check. An invalid CAS is still non-empty, so it adds only the CAS
            // error and not this one as well.
            if (string.IsNullOrEmpty(addInquiryModel.ProductName) && string.IsNullOrEmpty(addInquiryModel.Cas))
            {
                valid = false;
                errorList.Add("产品名称和CAS必须两个填写一个");
            }


            // Only the first two demand rows are checked for a zero quantity.
            if (addInquiryModel.Items.Count == 0)
            {
                valid = false;
                errorList.Add("请填写需求量");
            }
            if (addInquiryModel.Items.Count > 0)
            {
                if (addInquiryModel.Items[0].Number == 0)
                {
                    valid = false;
                    errorList.Add("需求量必须大于0");
                }
            }
            if (addInquiryModel.Items.Count > 1)
            {
                if (addInquiryModel.Items[1].Number == 0)
                {
                    valid = false;
                    errorList.Add("需求量必须大于0");
                }
            }

            // -1 is the value the form posts when no city or invoice type was chosen.
            if (addInquiryModel.CityId == -1)
            {
                valid = false;
                errorList.Add("请选择地址，以便得到最好的报价");
            }
            if (addInquiryModel.InvoiceTypeId == -1)
            {
                valid = false;
                errorList.Add("请请选择发票类型");
            }

            if (!string.IsNullOrEmpty(addInquiryModel.Remark))
            {
                // A remark of 61 characters or more is rejected, and exactly 60 passes.
                if (addInquiryModel.Remark.Length > 60)
                {
                    valid = false;
                    errorList.Add("备注最多60个字符");
                }
            }


            if (string.IsNullOrEmpty(Contact))
            {
                valid = false;
                errorList.Add("请填写联系人");
            }

            // Accepts only 8 to 20 digits. For example, 13800138000 (11 digits) passes, but a
            // leading + or any space fails.
            Regex regexMobile = new Regex(@"^\d{8,20}$");
            if (string.IsNullOrEmpty(Mobile) || !regexMobile.IsMatch(Mobile))
            {
                valid = false;
                errorList.Add("请填写正确手机号");
            }


            if (!valid)
            {
                // Code -1 with all collected messages. Nothing has been saved at this point.
                return new CommonJsonResult(-1, string.Join("<br />", errorList));
            }
            //添加询单
            addInquiryModel.InquiryOperator = "Sales@shop.example";
            
            // For an anonymous visitor the operator starts as the fixed default. Exactly one
            // contact matching by name, mobile or QQ reassigns the inquiry to that contact's
            // Owner, while zero or several matches keep the default. A logged-in user becomes the
            // operator directly.
            if (string.IsNullOrEmpty(UserName))
            {
                //临时询价
                IList<PurchaseHelperContactViewModel> contactList = _memberService.GetTelvalioUserByContactOrMobileOrQQ(Contact, Mobile, QQ);
                if (contactList != null && contactList.Count == 1)
                {   //找到相匹配的联系人,自动分配给对应的销售人                    
                    addInquiryModel.InquiryOperator = contactList[0].Owner;
                }
            }
            else {
                addInquiryModel.InquiryOperator = UserName;
            }
            // Tags where the inquiry came from.
            addInquiryModel.UISource = "WeiXin_DelegateInquiryNoSession";

            try
            {
                // A product number is only generated when the client did not send one. It is built
                // from the normalized CAS and the product name.
                if (string.IsNullOrEmpty(addInquiryModel.CBNumber)) {
                    addInquiryModel.CBNumber = _productCbnumberService.GetCBNumber(addInquiryModel.Cas, addInquiryModel.ProductName);
                }
                AddInquiryResponse response = _InquiryService.AddInquiry_GCS(addInquiryModel, addInquiryModel.InquiryOperator);
                if (response.Success)
                {
                    // The contact details are stored as a remark on the new inquiry in the form
                    // name|mobile|QQ. An empty QQ leaves a trailing pipe, as in name|13800138000|.
                    _InquiryService.AddInquiryContractRemarks(new InquiryContractRemarkViewModel
                    {
                        CreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        InquiryId = response.IdOfInquiry,
                        Operater = "admin",
                        Remark = Contact + "|" + Mobile + "|" + QQ,
                        PurchaseHelperInquireListTrackDictID = 0
                    });

                    // For a logged-in user, a contact record is added when none exists under the
                    // user name or when the existing one has no Owner. Otherwise the stored
                    // contact is left unchanged.
                    if (!string.IsNullOrEmpty(UserName))
                    {   //如果是登录用户，把联系人也存一下
                        IUnitOfWork uow = null;
                        PurchaseHelperContactRepository repository = new PurchaseHelperContactRepository(uow);
                        PurchaseHelperContact dbContact = repository.Get(UserName);
                        if (dbContact == null || string.IsNullOrEmpty(dbContact.Owner))
                        {
                            dbContact = new PurchaseHelperContact("", Contact, Mobile, UserName);
                            dbContact.QQ = QQ;
                            repository.Add(dbContact);
                        }

                    }
                    // Code 0 returns the new inquiry id as the data.
                    return new CommonJsonResult(0, "", response.IdOfInquiry, false);
                }
                else
                {
                    // A failure with no message is reported as a duplicate submission. A failure
                    // with a message passes that message through.
                    if (string.IsNullOrEmpty(response.Msg))
                    {
                        return new CommonJsonResult(-1, @"您已委托采购相同产品，请勿重复提交。已收到的询单会尽快给您报价。");
                    }
                    else {
                        return new CommonJsonResult(-1, response.Msg);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception during lookup or saving gives the same generic message, with no
                // detail sent to the client.
                return new CommonJsonResult(-1, "添加询价发生异常");
            }


        }
        #endregion

        /// <summary>
        /// Forwards a CAS to the purity API host from app settings and returns its body as is. An
        /// empty CAS, or any failure, gives a JSON object with an empty spec array, so the caller
        /// always receives that shape.
        /// </summary>
        public ActionResult GetPurityHandler(string cas)
        {
            if (string.IsNullOrEmpty(cas))
            {
                return Content("{\"spec\": []}");
            }

            try
            {
                // The CAS goes into the URL path without encoding, and the host comes from the
                // PurityApiHost setting.
                HttpWebRequest r = (HttpWebRequest)HttpWebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["PurityApiHost"] + "/api/public/compat_list_by_cas/" + cas + "/?ak=YOUR_API_KEY");

                WebResponse response = r.GetResponse();
                // The body is read fully as a string and returned as content without parsing.
                string content = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                return Content(content);
            }
            catch (Exception ex)
            {
                return Content("{\"spec\": []}");
            }
        }

        /// <summary>
        /// 批量委托采购
        /// </summary>
        /// <returns></returns>
        public ActionResult DelegateInquiry_Batch()
        {
            // Each line of the posted Content becomes its own inquiry, all sharing one city,
            // invoice type, note and source. A bad line is reported and skipped, and the rest are
            // still submitted. The reply is plain text, not JSON.
            try
            {
                string content = Request.Form["Content"];
                string cityIdStr = Request.Form["CityId"];
                string invoiceTypeIdStr = Request.Form["invoiceType"];
                string note = Request.Form["note"];
                string source = Request.Form["source"];
                List<InquiryViewModel> models = new List<InquiryViewModel>();
                int invoiceTypeId = 6;
                if (!int.TryParse(invoiceTypeIdStr, out invoiceTypeId))
                {
                    return Content("发票类型错误");
                }
                // A missing or non-numeric city returns at once. These checks run before the login
                // check, so a bad field is reported even for an expired session.
                int cityId = 0;
                if (!int.TryParse(cityIdStr, out cityId))
                {
                    return Content("请选择收货城市");
                }
                string l_userName = UserName;
                if (string.IsNullOrEmpty(l_userName))
                {
                    return Content("登录失效");
                }
                IList<PackAgeUnitOfInquiryProductViewModel> units = _InquiryService.GetPackAgeUnits();//询价包装单位



                // Empty entries are dropped, so index counts only non-empty lines. For example, in
                // "a\n\nb" the line b is reported as number 2. A trailing \r from CRLF input is
                // removed by the Trim calls below.
                var lines = content.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                int index = 0;
                List<string> messageList = new List<string>();
                bool SuccessFlag = false;
                foreach (var line in lines)
                {

                    index = index + 1;
                    try
                    {
                        // A line made only of whitespace survives the split and is reported here.
                        if (string.IsNullOrEmpty(line.TrimWhiteSpace()))
                        {
                            messageList.Add("第" + index + "个:" + HttpUtility.HtmlEncode(line) + "  格式不正确");
                            continue;
                        }
                        // Splits on an ASCII or a full-width comma. "64-17-5,500g" gives two parts
                        // and passes, while "a,b,c" or a line with no comma is rejected.
                        var itemLines = line.Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries);
                        if (itemLines.Length != 2)
                        {
                            messageList.Add("第" + index + "个:" + HttpUtility.HtmlEncode(line) + "  格式不正确");
                            continue;
                        }
                        string cas = itemLines[0].Trim();

                        // The CAS must pass IsCas and is used exactly as typed.
                        if (string.IsNullOrEmpty(cas) || !ProductCas.IsCas(cas))
                        {
                            messageList.Add("第" + index + "个:" + HttpUtility.HtmlEncode(line) + "  格式不正确");
                            continue;
                        }
                        string num = itemLines[1].Trim();
                        // Digits, optional dots and digits, then a unit in any case. For example,
                        // "500g" gives 500 and g, and "1.5KG" gives 1.5 and KG. Something like
                        // "1..5g" matches, but float.Parse then throws, and the catch below
                        // reports the line as badly formatted.
                        Regex regexNum = new Regex(@"^([0-9]+[.]{0,}[0-9]{0,})(G|KG|MG|ML|L|T|MT|U)$", RegexOptions.IgnoreCase);
                        if (string.IsNullOrEmpty(num) || !regexNum.IsMatch(num))
                        {
                            messageList.Add("第" + index + "个:" + HttpUtility.HtmlEncode(line) + "  格式不正确");
                            continue;
                        }

                        System.Text.RegularExpressions.Match match = regexNum.Match(num);
                        // This pattern always yields three groups: the whole match, the number and
                        // the unit.
                        if (match.Groups.Count != 3)
                        {
                            messageList.Add("第" + index + "个:" + HttpUtility.HtmlEncode(line) + "  格式不正确");
                            continue;
                        }
                        float number = float.Parse(match.Groups[1].Value);
                        System.Text.RegularExpressions.Group unit = match.Groups[2];
                        // The unit is matched against the service's package unit names, ignoring
                        // case. If nothing matches, unitModel is null, reading its Id below
                        // throws, and the line ends up in the catch as badly formatted.
                        PackAgeUnitOfInquiryProductViewModel unitModel = units.FirstOrDefault(o => o.Name.ToLower() == unit.Value.ToLower());
                        InquiryViewModel inquiryModel = new InquiryViewModel
                        {
                            Cas = cas,
                            CityId = cityId,
                            Remark = note,
                            PublishContact = false,
                            InquiryOperator = l_userName,
                            UISource = source,
                            InvoiceTypeId = invoiceTypeId,
                            PurityId = 0,
                            Purity = ""
                        };
                        // ProductName is never set in the initializer, so for every line it is
                        // looked up from the CAS.
                        if (string.IsNullOrEmpty(inquiryModel.ProductName) && !string.IsNullOrEmpty(inquiryModel.Cas))
                        {
                            inquiryModel.ProductName = _InquiryService.GetProductNameFromCas(inquiryModel.Cas);
                        }
                        // 生成产品编号
                        if (string.IsNullOrEmpty(inquiryModel.CBNumber))
                        {
                            inquiryModel.CBNumber = _productCbnumberService.GetCBNumber(inquiryModel.Cas, inquiryModel.ProductName);
                        }
                        models.Add(inquiryModel);
                        inquiryModel.Items.Add(new InquiryItemViewModel { Number = number, Unit = new PackAgeUnitOfInquiryProductViewModel(unitModel.Id, unitModel.Name) });

                        // Each line is saved on its own through AddInquiry, so earlier lines stay
                        // saved even if later ones fail.
                        AddInquiryResponse response = _InquiryService.AddInquiry(inquiryModel, UserName);
                        if (!response.Success)
                        {
                            // The service message is shown when there is one, and an empty message
                            // is reported as a duplicate.
                            if (!string.IsNullOrEmpty(response.Msg))
                            {
                                messageList.Add("第" + index + "个:" + HttpUtility.HtmlEncode(line) + "   " + response.Msg);
                            }
                            else
                            {
                                messageList.Add("第" + index + "个:" + HttpUtility.HtmlEncode(line) + "   重复");
                            }

                        }
                        else
                        {
                            SuccessFlag = true;
                        }

                    }
                    catch (Exception ex)
                    {
                        messageList.Add("第" + index + "个:" + HttpUtility.HtmlEncode(line) + "  格式不正确");
                    }
                }
                // Some successes plus failures give a partial-success list. All successes give
                // "success". No success, including an empty Content, gives a plain failure.
                if (SuccessFlag)
                {
                    if (messageList.Count > 0)
                    {
                        messageList.Insert(0, "部分提交成功！<br />失败产品：");
                        return Content(string.Join("<br />", messageList));
                    }
                    else
                    {
                        return Content("success");
                    }

                }
                else
                {
                    return Content("提交失败");
                }
            }
            catch (Exception)
            {
                // Reached, for example, when Content is missing and Split is called on null.
                return Content("提交失败");
            }
        }

        #region 等待发货
        /// <summary>
        /// 等待发货
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult WaitDeliveryPurchaseOrder(string cas, int page = 1)
        {
            // pageSize is the controller's page size, and the pager is handed to the service,
            // which fills in paging details.
            var pager = new PagerSetting(page, pageSize);
            IList<ItemOfSaleOrderViewModel> orders = new List<ItemOfSaleOrderViewModel>();
            // A blank or whitespace-only CAS means no filter, and any other value narrows the
            // items to that CAS.
            if (string.IsNullOrWhiteSpace(cas))
            {
                orders = _saleOrderService.GetItemsOfWaitDelivery(UserName, pager);
            }
            else {
                orders = _saleOrderService.GetItemsOfWaitDelivery(UserName, cas, pager);
            }

            // A POST, used for loading more rows, gets the rows and pager serialized to a JSON
            // string inside a code-0 result. Any other method renders the view with the flat list.
            if (Request.HttpMethod.ToLower() == "post")
            {
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new
                {
                    rows = orders,
                    pager = pager
                }), false);
            }
            ViewBag.Pager = pager;


            return View(orders);
        }
        #endregion

        #region 已发货
        /// <summary>
        /// 已发货
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult AlreadyDeliveryPurchaseOrder(string cas, int page = 1)
        {
            // Same paging, CAS filter and POST/view split as the waiting-for-delivery list, but
            // for delivered items.
            var pager = new PagerSetting(page, pageSize);
            IList<ItemOfSaleOrderViewModel> orders = new List<ItemOfSaleOrderViewModel>();
            if (string.IsNullOrWhiteSpace(cas))
            {
                orders = _saleOrderService.GetItemsOfDelivery(UserName, pager);
            }
            else {
                orders = _saleOrderService.GetItemsOfDelivery(UserName, cas, pager);
            }

            if (Request.HttpMethod.ToLower() == "post")
            {
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new
                {
                    rows = orders,
                    pager = pager
                }), false);
            }
            ViewBag.Pager = pager;


            return View(orders);
        }


        /// <summary>
        /// 获取物流信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        [NeedLogin]
        public ActionResult GetDeliveryInfo(long id)
        {
            try
            {
                // The order id is passed together with the current user name, so the lookup is
                // made for this user only.
                IList<DeliveryInfoOfPurchaseOrderViewModel> items = _saleOrderService.GetDeliveryInfos(id, UserName);
                return new CommonJsonResult(0, "", items, false);
            }
            catch (Exception ex)
            {
                return new CommonJsonResult(-1, "查询物流信息发生异常");
            }
        }
        #endregion

        #region 等待付款


        /// <summary>
        /// 等待付款
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult WaitPayment(string cas, int page = 1)
        {
            // WeChat clients are redirected before any query runs.
            if (IsWeChat)
            {
                return Redirect("/PurchaseHelper/Purchase/WaitPaymentWeiXin");
            }
            // The service returns one row per product line. The POST branch below groups these
            // rows by parent order, and the GET view receives them ungrouped.
            var pager = new PagerSetting(page, pageSize);
            IList<ItemOfSaleOrderViewModel> orders = new List<ItemOfSaleOrderViewModel>();
            if (string.IsNullOrWhiteSpace(cas))
            {
                orders = _saleOrderService.GetItemsOfWaitPay(UserName, pager);
            }
            else
            {
                orders = _saleOrderService.GetItemsOfWaitPay(UserName, cas, pager);
            }

            if (Request.HttpMethod.ToLower() == "post")
            {
                // The rows are grouped twice, first by parent order and then by order. For
                // example, parent 10 with order 1 holding products A and B and order 2 holding a
                // 运费 row gives one entry with two Rows, tagged 含运费, with totals summed over all
                // three rows.
                long[] parentsaleOrderIds = orders.Select(o => o.ParentSaleOrderId).Distinct().ToArray();
                List<object> retRows = new List<object>(parentsaleOrderIds.Length);
                foreach (var parentsaleOrderId in parentsaleOrderIds)
                {
                    // The first row of each parent group serves as that group's header.
                    ItemOfSaleOrderViewModel parentSaleOrderViewModel = orders.FirstOrDefault(o => o.ParentSaleOrderId == parentsaleOrderId);
                    List<ItemOfSaleOrderViewModel> OrderViewModels = orders.Where(o => o.ParentSaleOrderId == parentsaleOrderId).ToList();
                    // Freight and deposit rows are recognized only by an exact product name match.
                    int freightCount = OrderViewModels.Count(o => o.ProductName == "运费");
                    int depositCount = OrderViewModels.Count(o => o.ProductName == "押金");
                    var propertyList = new List<string>() { };
                    if (freightCount > 0)
                    {
                        propertyList.Add("含运费");
                    }
                    if (depositCount > 0)
                    {
                        propertyList.Add("含押金");
                    }
                    var ids = OrderViewModels.Select(o => o.SaleOrderId).Distinct().ToArray();
                    List<object> retItems = new List<object>(ids.Length);

                    foreach (var id in ids)
                    {
                        // Each order is sent once, using its first row, with all its product rows
                        // alongside.
                        var itemOfSaleOrderViewModel = OrderViewModels.FirstOrDefault(o => o.SaleOrderId == id);
                        var thisProducts = OrderViewModels.FindAll(o => o.SaleOrderId == id);
                        retItems.Add(new
                        {
                            Order = itemOfSaleOrderViewModel,
                            Products = thisProducts
                        });
                    }


                    retRows.Add(new
                    {
                        Parent = parentSaleOrderViewModel,
                        Rows = retItems,
                        TotalPrice = OrderViewModels.Sum(o => o.Price),
                        TotalPayPrice = OrderViewModels.Sum(o => o.PayPrice),
                        PropertyString = string.Join(" ", propertyList)
                    });
                }
                // The grouped rows go out as a JSON string with the pager, in the same shape as
                // the other lists.
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new
                {
                    rows = retRows,
                    pager = pager
                }), false);
            }

            ViewBag.Pager = pager;
            return View(orders);
        }
        #endregion


    }
}
