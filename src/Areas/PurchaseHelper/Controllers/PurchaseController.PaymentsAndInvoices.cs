/*
 * Serves the purchase area's payment and invoice screens: unpaid items grouped for display, order
 * cancellation and receipt confirmation, bank-statement and payment queries, and invoice listings
 * with their details. Most actions build a PagerSetting from the page number and the shared
 * pageSize, pass UserName to a sale-order or payment-instruct service, and serialise the result to
 * JSON. Invoice numbers and item-id lists sent to the client carry a key from
 * Commons.GetUrlPassKey for UserName. GetCustomerOrderDetailInvoiceNo and InvoiceManagerDetail
 * recompute that key and refuse any request whose key differs, so a client must get the key from
 * an earlier listing call first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Transaction.Repository;
using Newtonsoft.Json;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    public partial class PurchaseController : WechatController
    {
        #region 相关采购 首页 微信首页 手机首页 相关采购
        /// <summary>
        ///     待付款
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult WaitPaymentWeiXin(string cas, int page = 1)
        {
            // The same pager goes to the service and is then returned with the data, either in
            // ViewBag.Pager or in the JSON Pager field.
            var pager = new PagerSetting(page, pageSize);
            IList<ItemOfSaleOrderViewModel> itemList = new List<ItemOfSaleOrderViewModel>();
            // A blank or whitespace cas selects the unfiltered overload. Any other value is passed
            // on as an extra filter.
            if (string.IsNullOrWhiteSpace(cas))
            {
                itemList = this._saleOrderService.GetItemsOfWaitPay(UserName, pager);
            }
            else
            {
                itemList = this._saleOrderService.GetItemsOfWaitPay(UserName, cas, pager);
            }

            // One action serves two requests. A GET renders the view with the flat item list, and
            // a POST returns the grouped JSON tree built below. The method name is lowercased
            // before it is compared.
            if (Request.HttpMethod.ToLower() == "post")
            {
                #region 操作

                // Items are grouped on two levels: parent sale order, then sale order, then items.
                // Distinct keeps first-seen order, so parent ids 7, 7, 9 give [7, 9].
                long[] parentSaleOrderIdArray = itemList.Select(o => o.ParentSaleOrderId).Distinct().ToArray();
                var listAll = new List<object>(parentSaleOrderIdArray.Length);
                foreach (var parentsaleOrderId in parentSaleOrderIdArray)
                {
                    // The first item of each parent group serves as that parent's header record.
                    ItemOfSaleOrderViewModel itemOfSaleOrderViewModel = itemList.FirstOrDefault(o => o.ParentSaleOrderId == parentsaleOrderId);
                    List<ItemOfSaleOrderViewModel> itemOfSaleOrderViewModels =
                        itemList.Where(o => o.ParentSaleOrderId == parentsaleOrderId).ToList();
                    // Freight and deposit arrive as ordinary item rows whose product name is the
                    // literal 运费 or 押金. These counts are only used to build the tags below.
                    int freightcount = itemOfSaleOrderViewModels.Count(o => o.ProductName == "运费");
                    int depositCount = itemOfSaleOrderViewModels.Count(o => o.ProductName == "押金");
                    List<string> propertyList = new List<string>();
                    // The tags are joined with a space into Ids. With both present this gives "含运费
                    // 含押金"; with neither it gives "".
                    if (freightcount > 0)
                    {
                        propertyList.Add("含运费");
                    }
                    if (depositCount > 0)
                    {
                        propertyList.Add("含押金");
                    }
                    // This is the second grouping level: the sale orders inside one parent, each
                    // with its first item as header and all of its items.
                    long[] saleList = itemOfSaleOrderViewModels.Select(o => o.SaleOrderId).Distinct().ToArray();
                    var saleListAll = new List<object>(saleList.Length);

                    foreach (var id in saleList)
                    {
                        ItemOfSaleOrderViewModel item = itemOfSaleOrderViewModels.FirstOrDefault(o => o.SaleOrderId == id);
                        List<ItemOfSaleOrderViewModel> itemOfOrderList = itemOfSaleOrderViewModels.FindAll(o => o.SaleOrderId == id);
                        saleListAll.Add(new
                        {
                            itemOfSaleOrderViewModel = item,
                            itemList = itemOfOrderList,

                        });
                    }

                    // freightPricemodel is the sum of Price over every item of the parent,
                    // including the freight and deposit rows. wlcount counts rows whose
                    // SalesCompanyId equals "LNKK". notPayStatuscount counts rows described as
                    // 未付款.
                    listAll.Add(new
                    {
                        saleOrderModel = itemOfSaleOrderViewModel,
                        saleListModel = saleListAll,
                        freightPricemodel = itemOfSaleOrderViewModels.Sum(o => o.Price),
                        wlcount = itemOfSaleOrderViewModels.Count(o => o.SalesCompanyId == "LNKK"),
                        notPayStatuscount = itemOfSaleOrderViewModels.Count(o => o.PayStatusDescription == "未付款"),
                        Ids = string.Join(" ", propertyList)
                    });
                }

                // The payload is serialised to a string first and then wrapped by CommonJsonResult
                // with code 0 and an empty message.
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new
                {
                    listAll,
                    Pager = pager
                }), false);

                #endregion
            }
            ViewBag.Pager = pager;
            return View(itemList);
        }
        /// <summary>
        ///     取消采购
        /// </summary>
        /// <param name="saleOrderId"></param>
        /// <returns></returns>
        [HttpPost]
        [NeedLogin]
        public ActionResult CancelPurchase(long saleOrderId)
        {
            // The id is echoed back so the client can tell which row to update. Any exception from
            // the service propagates.
            _saleOrderService.CancelSaleOder(saleOrderId, UserName);
            return new CommonJsonResult(0, "", saleOrderId, false);
        }

        /// <summary>
        /// 确认收货
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult ConfirmReceiveGoods(long id)
        {
            _saleOrderService.ReceiveGoods(id, UserName);

            return new CommonJsonResult(0, "", id, false);
        }
        #endregion

        #region 财务管理  资金管理

        /// <summary>
        ///     资金管理
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult MoneyManager()
        {
            return View();
        }

        /// <summary>
        /// This POST overload sends the filter strings to the service unchanged. When the client
        /// omits the amount bounds, the defaults "0" and "99999999" apply.
        /// </summary>
        [HttpPost]
        public ActionResult MoneyManager(int searchType, string datebegin = "", string dateend = "", string moneybegin = "0",
            string moneyEnd = "99999999", string towhere = "0", int page = 1)
        {
            var pager = new PagerSetting(page, pageSize);
            DataSet result = _paymentInstructService.GetBankStatement(UserName, searchType, datebegin, dateend, moneybegin, moneyEnd,
                towhere, pager);
            // Newtonsoft serialises a DataSet as an object keyed by table name, with each table
            // written as an array of row objects.
            return Content(JsonConvert.SerializeObject(result));
        }

        public ActionResult GetSubstitutePayment(int page = 1)
        {
            var pager = new PagerSetting(page, pageSize);
            DataSet result = _paymentInstructService.GetSubstitutePayment(UserName, pager);
            return Content(JsonConvert.SerializeObject(result));
        }

        public ActionResult GetShareUserInfo(string user)
        {
            DataSet result = _paymentInstructService.GetShareUserInfo(user);
            return Content(JsonConvert.SerializeObject(result));
        }


        /// <summary>
        ///     流水详情
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult MoneyManagerAll()
        {
            // The detail view opens preset to the past year, ending today.
            ViewBag.DateBegin = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");
            ViewBag.DateEnd = DateTime.Now.ToString("yyyy-MM-dd");
            return View();
        }
        #endregion

        #region 财务管理 发票管理

        /// <summary>
        ///     发票管理
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InvoiceManager(int searchType = 0)
        {
            // Only searchType 0 sets ViewBag.DllAll; other values leave it unset.
            if (searchType == 0)
            {
                ViewBag.DllAll = 3;
            }
            return View(searchType);
        }

        [HttpPost]
        public ActionResult InvoiceManager(int searchType, string cas = "", int page = 1, int date = 0)
        {

            try
            {
                
                string dateBegin = "";
                string dateEnd = "";
                // Both dates stay empty unless date is 3, 6 or 12.
                GetDateRange(date, ref dateBegin, ref dateEnd);

                var pager = new PagerSetting(page, pageSize);
                if (searchType == 0)
                {
                    //可以开发票的产品明细
                    var items = _saleOrderService.GetItemsOfBillingSaleOrder(UserName, pager, cas, dateBegin, dateEnd);
                    // The statistics call gets empty filters, so cas and the date range do not
                    // narrow it.
                    var statistics = _saleOrderService.GetcustomerInvoceStatistics(UserName, "", "", "");
                    // The key is computed over this exact comma-joined string.
                    // GetCustomerOrderDetailInvoiceNo must receive identical ids, in the same
                    // order, for the key to match.
                    var saleOrderItemIds = String.Join(",", items.Select(o => o.SaleOrderItemId));
                    // Json is given an already-serialised string, so the client receives a JSON
                    // string that itself contains JSON.
                    return this.Json(JsonConvert.SerializeObject(new { items = items, pages = pager.Pages, Statistics = statistics, idspasskey = Commons.GetUrlPassKey(UserName, saleOrderItemIds) }));
                }

                if (searchType == 1)
                {
                    IList<ItemOfSaleOrderViewModel> itemOfInvoices = _saleOrderService.GetItemsOfSaleOrderByBillState(UserName, "0", pager);
                    return this.Json(JsonConvert.SerializeObject(new { itemOfInvoices = itemOfInvoices, pages = pager.Pages }));
                }

                if (searchType == 2)
                {
                    IList<ItemOfSaleOrderViewModel> itemOfInvoices = _saleOrderService.GetCustomerAlreadyOpenBill(UserName, pager);
                    // All is used here to visit every element. The lambda always returns true, so
                    // it never stops early, and each invoice gets a key for its InvoicesNo.
                    itemOfInvoices.All(o =>
                    {
                        o.InvoiceNoPassKey = Commons.GetUrlPassKey(UserName, o.InvoicesNo);
                        return true;
                    });
                    return this.Json(JsonConvert.SerializeObject(new { itemOfInvoices = itemOfInvoices, pages = pager.Pages }));
                }

                if (searchType == 3)
                {
                    IList<ExceptionInvoiceViewModel> items = _paymentInstructService.GetExceptionInvoiceByUserName(UserName, "", "", pager);
                    return this.Json(JsonConvert.SerializeObject(new { items = items, pages = pager.Pages }));
                }

                // Any searchType outside 0 to 3 gets an empty object.
                return this.Json(new { });
            }
            catch (Exception e)
            {
                // Exceptions are logged under the user name and returned as an errorMsg object in
                // a normal response, not as an error status.
                LogHelper.WriteLogForFolder("InvoiceManager", "发票管理查询异常_" + UserName, e.ToString());
                return Json(new { errorMsg = "查询发生异常" });
            }


        }

        [HttpPost]
        public ActionResult GetCustomerOrderDetailInvoiceNo(string ids, string key)
        {
            // A missing or mismatched key produces empty content rather than an error.
            if (string.IsNullOrWhiteSpace(key))
            {
                return Content("");
            }

            if (key != Commons.GetUrlPassKey(UserName, ids))
            {
                return Content("");
            }
            var dt = Tools.GetCustomerOrderDetailInvoiceNo(ids);
            // Each row gets a key for its InvoicesNo so the client can open InvoiceManagerDetail
            // for it.
            dt.Columns.Add("InvoiceNoPassKey");
            foreach (DataRow dr in dt.Rows)
            {
                dr["InvoiceNoPassKey"] = Commons.GetUrlPassKey(UserName, dr["InvoicesNo"].ToString());
            }
            return Content(JsonConvert.SerializeObject(dt));
        }


        /// <summary>
        /// For 3, 6 or 12, the start is that many months before now. For 0, or any other value, the
        /// start is empty or stays as the caller passed it; the caller here passes "". When a start
        /// is set, the end is tomorrow's date, so records dated today fall before it.
        /// </summary>
        private static void GetDateRange(int date, ref string dateBegin, ref string dateEnd)
        {
            switch (date)
            {
                case 3:
                    dateBegin = DateTime.Now.AddMonths(-3).ToString("yyyy-MM-dd");
                    break;
                case 6:
                    dateBegin = DateTime.Now.AddMonths(-6).ToString("yyyy-MM-dd");
                    break;
                case 12:
                    dateBegin = DateTime.Now.AddMonths(-12).ToString("yyyy-MM-dd");
                    break;
                case 0:
                    dateBegin = "";
                    break;
            }
            // An empty start also clears the end, so the service receives no date bounds at all.
            if (dateBegin == "")
            {
                dateEnd = "";
                return;
            }
            dateEnd = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
        }


        /// <summary>
        ///  获取发票分享人
        /// </summary>
        /// <param name="invoiceno"></param>
        /// <returns></returns>
        public ActionResult GetInvoiceShareUser(string invoiceno)
        {
            var user = _saleOrderService.GetInvoiceShareUser(UserName, invoiceno);
            return Content(JsonConvert.SerializeObject(user));
        }

        /// <summary>
        /// 发票明细
        /// </summary>
        /// <param name="no"></param>
        /// <param name="key">密匙</param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InvoiceManagerDetail(string no, string key)
        {
            var invoiceNo = no;
            if (string.IsNullOrEmpty(key))
            {
                return Redirect("/PurchaseHelper/Purchase/InvoiceManager");
            }
            // Without the matching key, the request is sent back to the invoice list instead of
            // being shown.
            if (key != Commons.GetUrlPassKey(UserName, invoiceNo))
            {
                return Redirect("/PurchaseHelper/Purchase/InvoiceManager");
            }



            // This action uses the repository directly rather than going through a service.
            var paymentInstructRepository = new PaymentInstructRepository();
            // The invoice is looked up by the "InvoiceNo" column, reading the first page of up to
            // ten rows.
            IList<Transaction.ExceptionInvoice> items = paymentInstructRepository.GetInvoiceManager("InvoiceNo", invoiceNo, new PagerSetting(1, 10));
            ViewBag.Invoice = items;
            // Both related-order lists are keyed by the Id of the first invoice matched.
            ViewBag.RelationSaleOrder = paymentInstructRepository.GetAlreadyRelationSaleOrderDetails(items.FirstOrDefault().Id);
            ViewBag.CancelRelationSaleOrder = paymentInstructRepository.GetAlreadyAndCancelRelationSaleOrderDetails(items.FirstOrDefault().Id);
            return View();
        }

        #endregion
    }
}
