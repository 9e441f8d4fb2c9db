/*
 * Serves the seller side of an inquiry and quotation workflow. It lists inquiry tasks that are
 * waiting, quoted or cancelled, takes and validates quotes (one save path also e-mails the
 * inquirer), records deliveries for purchase-order items, adds consigned products and shows
 * supplier reports. Each listing action follows the same path: it builds a PagerSetting from the
 * page number, calls the service overload that filters by cas only when cas is not blank, and sets
 * the page total from the first result row. It then returns JSON on POST or a view with the pager
 * in ViewBag otherwise. The only state shared between actions is the injected services and
 * repositories and the fixed page size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Infrastructure.ViewModels;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service;

using System.Data;
using Newtonsoft.Json;
using Com.ZenmeTro.Service.Mapping;
using Com.ZenmeTro.Member;

using Com.ZenmeTro.Model;
using Com.ZenmeTro.Infrastructure.Repositories;
using Com.ZenmeTro.Infrastructure.Domain;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    /// <summary>
    /// Controller actions read the current account through UserName, which the WechatController
    /// base supplies, and each action sets its own NeedLogin and HttpPost attributes.
    /// </summary>
    public class SalesController : Com.ZenmeTro.M.WebStore.WebBase.WechatController
    {
        /// <summary>
        /// Service behind every inquiry-task query, cancellation, quotation save and currency
        /// lookup in this controller.
        /// </summary>
        private ITaskOfInquiryService _taskOfInquiryService;

        private IInvoiceTypeOfInquiryService _invoiceService;

        private IDelieryWayOfInquiryService _deliveryWayService;

        private IPurchaseOrderService _purchaseOrderService;

        private IDeliveryCompanyService _deliveryCompanyService;

        private IProductCbnumberService _productCbnumberService;

        private IResourceOfProductService _resourceOfProductService;

        /// <summary>
        /// Repository used directly by the detail and add-quote actions to load one inquiry listing
        /// as a table by its numeric ID.
        /// </summary>
        private Inquiry.Inquiry.IDelieryWayRepository _delieryWayRepository;

        /// <summary>
        /// Repository used only by SaveQuation_global, both to store the quote and to read the
        /// inquirer's contact row for the notification e-mail.
        /// </summary>
        private Inquiry.Inquiry.IQuotationContractOfInquiryTaskRepository _quotationContractOfInquiryTaskRepository;

        private readonly IInquiryService _InquiryService;

        /// <summary>
        /// Rows per page for every paged action, so changing it changes both the rendered views and
        /// the JSON page payloads.
        /// </summary>
        private int pageSize = 10;

        /// <summary>
        /// Stores each injected dependency as given, with no null checks, so a missing registration
        /// surfaces only when an action first uses that dependency.
        /// </summary>
        public SalesController(
            ITaskOfInquiryService taskOfInquiryService,
            IInvoiceTypeOfInquiryService invoiceService,
            IDelieryWayOfInquiryService deliveryWayService,
            IPurchaseOrderService purchaseOrderService,
            IDeliveryCompanyService deliveryCompanyService,
            IProductCbnumberService productCbnumberService,
            IResourceOfProductService resourceOfProductService,
            IInquiryService inquiryService,
            IDelieryWayRepository delieryWayRepository,
            IQuotationContractOfInquiryTaskRepository quotationContractOfInquiryTaskRepository
            )
        {
            _taskOfInquiryService = taskOfInquiryService;
            _invoiceService = invoiceService;
            _deliveryWayService = deliveryWayService;
            _purchaseOrderService = purchaseOrderService;
            _deliveryCompanyService = deliveryCompanyService;
            _productCbnumberService = productCbnumberService;
            _resourceOfProductService = resourceOfProductService;
            _InquiryService = inquiryService;
            _delieryWayRepository = delieryWayRepository;
            _quotationContractOfInquiryTaskRepository = quotationContractOfInquiryTaskRepository;
        }

        /// <summary>
        /// 询价订单管理-待报价
        /// </summary>
        /// <param name="cas"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_WaitQuatation(string cas, int page = 1)
        {
            // Page defaults to 1 when the request does not carry it, and the pager is later handed
            // to both the view and the JSON payload.
            PagerSetting pager = new PagerSetting(page, pageSize);
            List<TaskOfWaitQuatationViewModel> inquiryOrders;
            // An empty or whitespace-only cas means no filter; any other value selects the
            // overload that narrows the tasks to that CAS text.
            if (string.IsNullOrWhiteSpace(cas))
            {
                // ToList materializes the query once, so the same list serves whichever of the
                // JSON or view branches runs below.
                inquiryOrders = _taskOfInquiryService.GetTaskOfWaitQuatation(UserName, pager).ToList();
            }
            else
            {
                inquiryOrders = _taskOfInquiryService.GetTaskOfWaitQuatation(UserName, cas, pager).ToList();
            }

            // The same URL answers GET with a full view and POST with JSON, which lets a page load
            // further pages in place; lower-casing makes the check independent of how the method
            // name is cased.
            if (Request.HttpMethod.ToLower() == "post")
            {
                // The data argument is itself a serialized JSON string holding list and
                // PagerSetting, so the client has to parse the payload a second time.
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = inquiryOrders, PagerSetting = pager }), false);

            }
            // Only the view path needs the pager in ViewBag; the POST branch has already returned
            // with the pager inside the JSON.
            ViewBag.Pager = pager;

            return View(inquiryOrders);
        }
        /// <summary>
        /// 询价订单管理-已经报价
        /// </summary>
        /// <param name="cas"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_Quatation(string cas, int page = 1)
        {
            // Same flow as the waiting list, but the service returns tasks that already carry a
            // quotation.
            PagerSetting pager = new PagerSetting(page, pageSize);
            List<TaskOfQuatationViewModel> inquiryOrders;
            if (string.IsNullOrWhiteSpace(cas))
            {
                inquiryOrders = _taskOfInquiryService.GetTaskOfQuatation(UserName, pager).ToList();
            }
            else
            {
                inquiryOrders = _taskOfInquiryService.GetTaskOfQuatation(UserName, cas, pager).ToList();
            }

            if (Request.HttpMethod.ToLower() == "post")
            {
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = inquiryOrders, PagerSetting = pager }), false);

            }
            ViewBag.Pager = pager;

            return View(inquiryOrders);
        }
        /// <summary>
        /// 单一供应商端-给客户的报价-待报价（海外客户特使用）
        /// </summary>
        /// <param name="cas"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_CustomerWaitQuote_Global(string cas, int page = 1, string dateScope = "threemonth")
        {
            // These listings come back as a DataSet, and the service takes the status word ("wait"
            // here), the page, the page size and a date range that defaults to "threemonth".
            PagerSetting pager = new PagerSetting(page, pageSize);
            DataSet inquiryOrders;
            if (string.IsNullOrWhiteSpace(cas))
            {
                inquiryOrders = _taskOfInquiryService.GetSendInquirys(UserName, "wait", pager.Page, pager.PageSize, dateScope);
            }
            else
            {
                inquiryOrders = _taskOfInquiryService.GetSendInquirysByCAS(UserName, "wait", pager.Page, pager.PageSize, cas, dateScope);
            }
            // The pager total is only set when the first table has at least one row; with an empty
            // result the pager keeps whatever totals its constructor gave it.
            if (inquiryOrders != null && inquiryOrders.Tables != null && inquiryOrders.Tables.Count > 0 && inquiryOrders.Tables[0].Rows != null && inquiryOrders.Tables[0].Rows.Count > 0)
            {
                // Every row carries the overall count in its totalrecord column, so reading row 0
                // is enough; for example, with a totalrecord of 25, SetPages receives 25. A blank
                // or non-numeric value there makes int.Parse throw.
                pager.SetPages(int.Parse(inquiryOrders.Tables[0].Rows[0]["totalrecord"].ToString()));
            }
            if (Request.HttpMethod.ToLower() == "post")
            {
                // Starting from an empty table makes the JSON list an empty array rather than null
                // when the service returned no tables.
                DataTable dt = new DataTable();
                if (inquiryOrders != null && inquiryOrders.Tables != null && inquiryOrders.Tables.Count > 0)
                {
                    dt = inquiryOrders.Tables[0];
                }

                // Json.NET writes a DataTable as an array of objects keyed by column name, so the
                // client sees one object per row.
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = dt, PagerSetting = pager }), false);
            }
            ViewBag.Pager = pager;
            return View(inquiryOrders);
        }
        /// <summary>
        /// 单一供应商端-给客户的报价-已报价（海外客户使用）
        /// </summary>
        /// <param name="cas"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_CustomerQuote_Global(string cas, int page = 1, string dateScope = "threemonth")
        {
            PagerSetting pager = new PagerSetting(page, pageSize);
            DataSet inquiryOrders;
            if (string.IsNullOrWhiteSpace(cas))
            {
                // Identical to the waiting variant apart from the "quoted" status word passed to
                // the service.
                inquiryOrders = _taskOfInquiryService.GetSendInquirys(UserName, "quoted", pager.Page, pager.PageSize, dateScope);
            }
            else
            {
                inquiryOrders = _taskOfInquiryService.GetSendInquirysByCAS(UserName, "quoted", pager.Page, pager.PageSize, cas, dateScope);
            }

            if (inquiryOrders != null && inquiryOrders.Tables != null && inquiryOrders.Tables.Count > 0 && inquiryOrders.Tables[0].Rows != null && inquiryOrders.Tables[0].Rows.Count > 0)
            {
                pager.SetPages(int.Parse(inquiryOrders.Tables[0].Rows[0]["totalrecord"].ToString()));
            }
            if (Request.HttpMethod.ToLower() == "post")
            {
                DataTable dt = new DataTable();
                if (inquiryOrders != null && inquiryOrders.Tables != null && inquiryOrders.Tables.Count > 0)
                {
                    dt = inquiryOrders.Tables[0];
                }

                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = dt, PagerSetting = pager }), false);
            }
            ViewBag.Pager = pager;
            return View(inquiryOrders);
        }
        /// <summary>
        /// 单一供应商端-给客户的报价-已报价，返回整个数据集（海外客户使用）
        /// </summary>
        /// <param name="cas"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_CustomerQuote_Global_P(string cas, int page = 1, string dateScope = "threemonth")
        {
            // Same query as the quoted list, but the POST branch serializes the whole DataSet
            // rather than just its first table.
            PagerSetting pager = new PagerSetting(page, pageSize);
            DataSet inquiryOrders;
            if (string.IsNullOrWhiteSpace(cas))
            {
                inquiryOrders = _taskOfInquiryService.GetSendInquirys(UserName, "quoted", pager.Page, pager.PageSize, dateScope);
            }
            else
            {
                inquiryOrders = _taskOfInquiryService.GetSendInquirysByCAS(UserName, "quoted", pager.Page, pager.PageSize, cas, dateScope);
            }

            if (inquiryOrders != null && inquiryOrders.Tables != null && inquiryOrders.Tables.Count > 0 && inquiryOrders.Tables[0].Rows != null && inquiryOrders.Tables[0].Rows.Count > 0)
            {
                pager.SetPages(int.Parse(inquiryOrders.Tables[0].Rows[0]["totalrecord"].ToString()));
            }
            if (Request.HttpMethod.ToLower() == "post")
            {
                // Serializing the DataSet gives an object whose properties are table names, each
                // holding that table's rows, so callers get every table the service returned.
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = inquiryOrders, PagerSetting = pager }), false);
            }
            ViewBag.Pager = pager;
            return View(inquiryOrders);
        }
        /// <summary>
        /// 单一供应商端-给客户的报价-已取消报价（海外客户使用）
        /// </summary>
        /// <param name="cas"></param>
        /// <param name="page"></param>
        /// <returns></returns>

        [NeedLogin]
        public ActionResult InquiryOrderManager_CustomerCancelQuote_Global(string cas, int page = 1, string dateScope = "threemonth")
        {
            PagerSetting pager = new PagerSetting(page, pageSize);
            DataSet inquiryOrders ;
            if (string.IsNullOrWhiteSpace(cas))
            {
                // Identical to the other customer-quote listings apart from the "cancel" status
                // word.
                inquiryOrders = _taskOfInquiryService.GetSendInquirys(UserName, "cancel", pager.Page, pager.PageSize, dateScope);
            }
            else
            {
                inquiryOrders = _taskOfInquiryService.GetSendInquirysByCAS(UserName, "cancel", pager.Page, pager.PageSize, cas, dateScope);
            }

            if (inquiryOrders != null && inquiryOrders.Tables != null && inquiryOrders.Tables.Count > 0 && inquiryOrders.Tables[0].Rows != null && inquiryOrders.Tables[0].Rows.Count > 0)
            {
                pager.SetPages(int.Parse(inquiryOrders.Tables[0].Rows[0]["totalrecord"].ToString()));
            }
            if (Request.HttpMethod.ToLower() == "post")
            {
                DataTable dt = new DataTable();
                if (inquiryOrders != null && inquiryOrders.Tables != null && inquiryOrders.Tables.Count > 0)
                {
                    dt = inquiryOrders.Tables[0];
                }
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = dt, PagerSetting = pager }), false);
            }

            ViewBag.Pager = pager;

            return View(inquiryOrders);
        }

        /// <summary>
        /// 询价订单管理-待报价海外客户使用
        /// </summary>
        /// <param name="cas"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_WaitQuatationEn(string cas, int page = 1, string dateScope = "threemonth")
        {
            // Unlike the customer-quote listings, this family calls GetQuotation or
            // GetQuotationByCAS, and its count column is named total rather than totalrecord.
            PagerSetting pager = new PagerSetting(page, pageSize);
            DataSet ds;
            if (string.IsNullOrWhiteSpace(cas))
            {
                ds = _taskOfInquiryService.GetQuotation(UserName, "wait", pager.Page, pager.PageSize, dateScope);
            }
            else
            {
                ds = _taskOfInquiryService.GetQuotationByCAS(UserName, "wait", pager.Page, pager.PageSize, cas, dateScope);
            }

            if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
            {
                // Reads the total column, not totalrecord; pointing these actions at a result set
                // with the other column name would throw here.
                pager.SetPages(int.Parse(ds.Tables[0].Rows[0]["total"].ToString()));
            }
            if (Request.HttpMethod.ToLower() == "post")
            {
                DataTable dt = new DataTable();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }

                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = dt, PagerSetting = pager }), false);
            }
            ViewBag.Pager = pager;

            return View(ds);
        }

        /// <summary>
        /// 询价订单管理-已取消报价海外客户使用
        /// </summary>
        /// <param name="cas"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_CancelQuoteEn(string cas, int page = 1, string dateScope = "threemonth")
        {
            // Same flow as the waiting variant, using the "cancel" status word.
            PagerSetting pager = new PagerSetting(page, pageSize);
            DataSet ds;
            if (string.IsNullOrWhiteSpace(cas))
            {
                ds = _taskOfInquiryService.GetQuotation(UserName, "cancel", pager.Page, pager.PageSize, dateScope);
            }
            else
            {
                ds = _taskOfInquiryService.GetQuotationByCAS(UserName, "cancel", pager.Page, pager.PageSize, cas, dateScope);
            }

            if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
            {
                pager.SetPages(int.Parse(ds.Tables[0].Rows[0]["total"].ToString()));
            }
            if (Request.HttpMethod.ToLower() == "post")
            {
                DataTable dt = new DataTable();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }

                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = dt, PagerSetting = pager }), false);
            }
            ViewBag.Pager = pager;

            return View(ds);
        }

        /// <summary>
        /// 询价订单管理-已经报价海外客户使用
        /// </summary>
        /// <param name="cas"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_QuatationEn(string cas, int page = 1, string dateScope = "threemonth")
        {
            // Same flow as the waiting variant, using the "quoted" status word.
            PagerSetting pager = new PagerSetting(page, pageSize);
            DataSet ds;

            if (string.IsNullOrWhiteSpace(cas))
            {
                ds = _taskOfInquiryService.GetQuotation(UserName, "quoted", pager.Page, pager.PageSize, dateScope);
            }
            else
            {
                ds = _taskOfInquiryService.GetQuotationByCAS(UserName, "quoted", pager.Page, pager.PageSize, cas, dateScope);
            }

            if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
            {
                pager.SetPages(int.Parse(ds.Tables[0].Rows[0]["total"].ToString()));
            }
            if (Request.HttpMethod.ToLower() == "post")
            {
                DataTable dt = new DataTable();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }

                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = dt, PagerSetting = pager }), false);
            }
            ViewBag.Pager = pager;

            return View(ds);
        }
        /// <summary>
        /// 取消报价
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public ActionResult CancelQuatation(long taskId)
        {
            // Cancels the task on behalf of the current user and answers code 0 whenever the
            // service call returns; an exception from the service propagates instead.
            string userName = UserName;

            _taskOfInquiryService.CancelTaskOfInquiry(taskId, userName);

            return new CommonJsonResult(0, "");
        }

        [NeedLogin]
        public ActionResult CancelInquiry(string inuqiryNo, string reason, string note)
        {
            // Responds with the plain text "Success" rather than a CommonJsonResult, so callers
            // must check the body text, not a JSON code.
            _taskOfInquiryService.CancelInquiry(inuqiryNo, reason, note, UserName);

            return Content("Success"); ;
        }

        [NeedLogin]
        public ActionResult SupplierCancelQuote(string inuqiryNo, string reason, string note, string ification)
        {
            // The cancel-quote service call is given the inquiry number, reason, note and
            // ification, with no user name.
            _taskOfInquiryService.SupplierCancelQuote(inuqiryNo, reason, note, ification);

            return Content("Success"); ;
        }


        [NeedLogin]
        [HttpPost]
        public ActionResult SaveQuation_global(string content)
        {
            // A null or malformed content string makes Json.NET throw here, before anything is
            // saved.
            Quote quote = JsonConvert.DeserializeObject<Quote>(content);
            string username = UserName;
            var result = _quotationContractOfInquiryTaskRepository.SaveQuote(quote, username);
            // A save count above zero counts as success; zero or a negative value answers code -2
            // and sends no e-mail.
            if (result > 0)
            {
                // The inquirer's contact row is looked up by the quote's Ification, and only the
                // first table of the result is used.
                DataTable dt = _quotationContractOfInquiryTaskRepository.GetInquiryUserInfo(quote.Ification).Tables[0];
                if (dt != null)
                {
                    // The HTML body contains {0} placeholders that string.Format fills below, so
                    // any literal brace added to this markup must be written doubled or formatting
                    // will throw.
                    System.Text.StringBuilder mailbody = new System.Text.StringBuilder();
                    mailbody.AppendLine("<div style=\"background:#ffffff; border:1px solid #6a9fc5; width:700px;padding:60px 60px;height:560px; margin:10px auto;border-radius:5px; \">");
                    mailbody.AppendLine("<table border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"0\" style=\"width: 620px; margin: auto; font: 13px/25px Arial, Helvetica, sans-serif; color: #555; border-top: 1px solid #ccc; border-collapse: collapse; font: 14px '微软雅黑',arial; \">");
                    mailbody.AppendLine("<tr><td style=\"padding:30px 30px 0 50px ;\"><table width=\"100%\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"0\">");
                    mailbody.AppendLine("<tr><td width=\"42%\"><a href=\"http://www.shop.example/UserProfile/PurchaseHelper/help/SupplierIndex.aspx\" target=\"_blank\" style=\"height:65px; overflow:hidden; display:inline-block;border:none\"> <img src=\"http://www.shop.example/logo.gif\" alt=\"ZenmeTro\" width=\"183\" height=\"58\"  style=\"border:none\"/></a></td>");
                    mailbody.AppendLine("<td width=\"58%\" align=\"center\" style=\"color:#888\"><span style=\"color:#888;\">ZenmeTro trading service platform</span><br /> Help you find the material free of charge</td>");
                    mailbody.AppendLine("</tr></table></td></tr><tr>");
                    mailbody.AppendLine("<td style=\"padding:30px 30px 40px 50px;\"><p style=\"font:15px Arial, Helvetica, sans-serif;color:#555;margin:0; padding:0;\"><strong>Hello!</strong></p>");
                    mailbody.AppendLine("<p style=\"font:14px Arial, Helvetica, sans-serif;\">There is a new quotation for your enquiry.</p>");
                    // Both {0} occurrences in the link are replaced by the same
                    // EmailVerificationCode value from the inquirer row.
                    mailbody.AppendLine("<p style=\"color:#333333;margin:25px 0;line-height:25px;\">Click View<br><a href=\"http://www.shop.example/emailverifylogin.aspx?key={0}\" target=\"_blank\" style=\"font-size:12px; text-decoration:none\">http://www.shop.example/emailverifylogin.aspx?key={0}</a><br>");
                    mailbody.AppendLine("If the link cannot jump, please copy the link to the address bar to access</p>");
                    mailbody.AppendLine("</td></tr><tr> <td style=\"padding:1px 50px; background:#efefef;border-top:1px solid #ccc;\"><table width=\"100%\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"0\">");
                    mailbody.AppendLine("<tr><td  style=\"color:#888\">Please do not reply to this message directly</td><td align=\"right\">");
                    mailbody.AppendLine("<span style=\"font:13px Arial, Helvetica, sans-serif; color:#888; text-decoration:none;margin-right:15px;\">customer service hotline：400-000-0000</span><a href=\"mailto:info@shop.example\" style=\"font:13px Arial, Helvetica, sans-serif; color:#888; text-decoration:none;margin-right:15px;\">info@shop.example</a>");
                    mailbody.AppendLine("</td></tr></table></td></tr></table>");
                    mailbody.AppendLine("</div>");
                    // The subject's format string is "{0}({1})的报价-" followed by the supplier ID;
                    // for example, Cas "64-17-5", ProdEName "Ethanol" and ID "123" give
                    // "64-17-5(Ethanol)的报价-123". All fields are taken from row 0 only.
                    SendEmailHelper.SendEmail(dt.Rows[0]["InquiryEmail"].ToString(), string.Format("{0}({1})的报价-" + dt.Rows[0]["InquiryListSuppliersID"].ToString(), dt.Rows[0]["Cas"].ToString(), dt.Rows[0]["ProdEName"].ToString()), string.Format(mailbody.ToString(), dt.Rows[0]["EmailVerificationCode"].ToString()));
                }
                // Success is reported only after the e-mail call returns, so the client's code 0
                // covers both the save and the send.
                return new CommonJsonResult(0, "");
            }
            else
            {
                return new CommonJsonResult(-2, "Quote failed!");
            }
            
        }
        /// <summary>
        /// 添加报价
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult AddQuatation(long taskId)
        {
            // Loads the waiting task together with the lookups the quote form needs: delivery
            // ways, invoice types from the NoP query, and package units, all placed in ViewBag.
            TaskOfWaitQuatationViewModel vm = _taskOfInquiryService.GetTaskOfWaitQuatation(taskId);

            IList<DelieryWayOfInquiryViewModel> ways = _deliveryWayService.GetDelieryWays();

            ViewBag.Ways = ways;


            IList<InvoiceTypeOfInquiryViewModel> invoiceTypes = _invoiceService.GetInvoiceTypeOfInquiryNoP();
            ViewBag.InvoiceTypes = invoiceTypes;

            IList<PackAgeUnitOfInquiryProductViewModel> units = _InquiryService.GetPackAgeUnits();
            ViewBag.Units = units;

            return View(vm);
        }

        /// <summary>
        /// 添加报价
        /// </summary>
        /// <param name="InquiryListIDStr"></param>
        /// <param name="Inquiryidentification"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult AddQuatationEn(string InquiryListIDStr, string Inquiryidentification)
        {
            // TryParse leaves InquiryListID at 0 for empty or non-numeric text, and the repository
            // is then queried with 0; valid text yields its parsed value.
            long InquiryListID = 0;
            if (long.TryParse(InquiryListIDStr, out InquiryListID))
            {
                InquiryListID = long.Parse(InquiryListIDStr);
            }
            // The listing is keyed by both the numeric ID and the Inquiryidentification string.
            var dt = _delieryWayRepository.InquirysListByInquiryListIDEn(InquiryListID, Inquiryidentification);

            IList<PackAgeUnitOfInquiryProductViewModel> units = _InquiryService.GetPackAgeUnits();
            ViewBag.Units = units;
            // The currency table goes into ViewBag for the quote form's currency choices.
            DataTable currency = _taskOfInquiryService.GetCurrency();
            ViewBag.currency = currency;
            return View(dt);
        }

        /// <summary>
        /// 给客户的报价-待报价详情(海外)
        /// </summary>
        /// <param name="InquiryListIDStr"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_CustomerWaitQuoteDetail_Global(string InquiryListIDStr)
        {
            // Same ID parsing as the other detail actions, so invalid text becomes 0.
            long InquiryListID = 0;
            if (long.TryParse(InquiryListIDStr, out InquiryListID))
            {
                InquiryListID = long.Parse(InquiryListIDStr);
            }
            // The Global lookup takes only the numeric ID, without an identification string.
            var dt = _delieryWayRepository.InquirysListByInquiryListIDGlobal(InquiryListID);

            return View(dt);
        }

        /// <summary>
        /// 给客户的报价-已取消报价详情(海外)
        /// </summary>
        /// <param name="InquiryListIDStr"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult InquiryOrderManager_CustomerCancelQuoteDetail_Global(string InquiryListIDStr)
        {
            // Shares its lookup with the waiting-detail action; only the rendered view differs.
            long InquiryListID = 0;
            if (long.TryParse(InquiryListIDStr, out InquiryListID))
            {
                InquiryListID = long.Parse(InquiryListIDStr);
            }
            var dt = _delieryWayRepository.InquirysListByInquiryListIDGlobal(InquiryListID);

            return View(dt);
        }

        /// <summary>
        /// 添加报价(海外)
        /// </summary>
        /// <param name="InquiryListIDStr"></param>
        /// <param name="Inquiryidentification"></param>
        /// <returns></returns>
        [NeedLogin]
        public ActionResult AddQuatationGlobal(string InquiryListIDStr, string Inquiryidentification)
        {
            // Same steps as AddQuatationEn: the listing by ID and identification, then package
            // units and currencies for the form.
            long InquiryListID = 0;
            if (long.TryParse(InquiryListIDStr, out InquiryListID))
            {
                InquiryListID = long.Parse(InquiryListIDStr);
            }
            var dt = _delieryWayRepository.InquirysListByInquiryListIDEn(InquiryListID, Inquiryidentification);

            IList<PackAgeUnitOfInquiryProductViewModel> units = _InquiryService.GetPackAgeUnits();
            ViewBag.Units = units;
            DataTable currency = _taskOfInquiryService.GetCurrency();
            ViewBag.currency = currency;
            return View(dt);
        }
        /// <summary>
        /// Shows one quoted listing together with the current user's own quotation for it.
        /// </summary>
        [NeedLogin]
        public ActionResult InquiryOrderManager_QuatationEnDetail(string InquiryListIDStr, string Inquiryidentification)
        {
            long InquiryListID = 0;
            if (long.TryParse(InquiryListIDStr, out InquiryListID))
            {
                InquiryListID = long.Parse(InquiryListIDStr);
            }
            var dt = _delieryWayRepository.InquirysListByInquiryListIDEn(InquiryListID, Inquiryidentification);
            // Assumes the service returns at least one table; only the first table's rows reach
            // the view as InquirylistQuotation.
            var dtDetail = _taskOfInquiryService.GetQuotation_Global(InquiryListID, UserName).Tables[0];
            ViewBag.InquirylistQuotation = dtDetail;
            return View(dt);
        }
        [NeedLogin]
        public ActionResult InquiryOrderManager_CustomerQuoteDetail_Global(string InquiryListIDStr, string Inquiryidentification)
        {
            long InquiryListID = 0;
            if (long.TryParse(InquiryListIDStr, out InquiryListID))
            {
                InquiryListID = long.Parse(InquiryListIDStr);
            }
            var dt = _delieryWayRepository.InquirysListByInquiryListIDEn(InquiryListID, Inquiryidentification);
            // Supplier details are fetched by ID and identification, and the first table is
            // exposed as ViewBag.SupplierInfo.
            var dtDetail = _taskOfInquiryService.GetQuotationSupplierInfo(InquiryListID, Inquiryidentification).Tables[0];
            ViewBag.SupplierInfo = dtDetail;
            return View(dt);
        }

        /// <summary>
        /// Parses a quotation from JSON, checks the required parts, stamps the server-side time and
        /// operator, and stores it through the service.
        /// </summary>
        [HttpPost]
        public ActionResult SupplierQuotation(string qj)
        {
            try
            {
                // A null quotation after parsing is reported as a validation error below, while a
                // parse exception falls through to the outer catch.
                QuotationContractOfInquiryTaskViewModel quotation = JsonConvert.DeserializeObject<QuotationContractOfInquiryTaskViewModel>(qj);

                // Errors are collected rather than returned at the first one, so the client sees
                // every problem in one message.
                List<string> errors = new List<string>();

                if (quotation == null)
                {
                    errors.Add("供应商报价不能为空");
                }
                else
                {
                    // The delivery, invoice and item checks run only when Taskid is positive; a
                    // missing task produces just its own message.
                    if (quotation.Taskid <= 0)
                    {
                        errors.Add("没有提供该报价的询价任务");
                    }
                    else
                    {
                        // A null delivery way and one whose Id is not positive produce the same
                        // message.
                        if (quotation.DelieryWay == null)
                        {
                            errors.Add("配送方式不能为空");
                        }
                        else if (quotation.DelieryWay.Id <= 0)
                        {
                            errors.Add("配送方式不能为空");
                        }
                        if (quotation.InvoiceTypeOfInquiry == null)
                        {
                            errors.Add("发票不能为空");
                        }
                        else if (quotation.InvoiceTypeOfInquiry.Id <= 0)
                        {
                            errors.Add("发票不能为空");
                        }


                        // A null list and an empty list produce the same message.
                        if (quotation.Items == null)
                        {
                            errors.Add("报价不能为空");
                        }
                        else
                        {
                            if (quotation.Items.Count == 0)
                            {
                                errors.Add("报价不能为空");
                            }
                        }

                    }
                }

                // Messages are joined with <br /> for HTML display; for example, Taskid 5 with no
                // DelieryWay and an empty Items list gives "配送方式不能为空<br />报价不能为空".
                if (errors.Count > 0)
                {
                    return new CommonJsonResult(-1, String.Join("<br />", errors));
                }

                // The server time and the logged-in user overwrite any QuotationDate or
                // QuotationOperater sent in the JSON.
                quotation.QuotationDate = DateTime.Now;
                quotation.QuotationOperater = UserName;

                try
                {

                    // A failure while saving is caught by the inner handler, which returns the
                    // full exception text as the message instead of logging it.
                    _taskOfInquiryService.AddQuotationContract(quotation, UserName);

                }
                catch (Exception e)
                {
                    return new CommonJsonResult(-1, e.ToString());
                }
                return new CommonJsonResult(0, "success");
            }
            catch (Exception ex)
            {
                // Failures outside the save call are logged together with the raw request JSON,
                // and the client gets a generic "报价失败" response.
                LogHelper.WriteLogForFolder("SupplierQuotation", "添加询价发生异常_" + UserName, ex.ToString() + "\n" + qj);
                return new CommonJsonResult(-1, "fail", "报价失败", false);
            }
        }

        /// <summary>
        /// Nested payload shape pairing a task id with a list of string-to-string item maps.
        /// </summary>
        public class Required
        {
            public Int64 taskid { get; set; }

            public List<Dictionary<String, String>> item { get; set; }
        }


        /// <summary>
        /// The POST branch returns before the delivery ways and companies are loaded, so those
        /// lookups reach only the rendered view.
        /// </summary>
        [NeedLogin]
        public ActionResult WaitDeliverySaleOrder(string cas, int page = 1)
        {
            PagerSetting pager = new PagerSetting(page, pageSize);

            IList<ItemOfPurchaseOrderViewModel> items;
            if (string.IsNullOrWhiteSpace(cas))
            {
                items = _purchaseOrderService.GetWaitDeliveryItems(UserName, pager);
            }
            else
            {
                items = _purchaseOrderService.GetWaitDeliveryItems(UserName, cas, pager);
            }
            if (Request.HttpMethod.ToLower() == "post")
            {
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = items, PagerSetting = pager }), false);

            }
            IList<DelieryWayOfInquiryViewModel> ways = _deliveryWayService.GetDelieryWays();

            ViewBag.Ways = ways;

            IList<DeliveryCompanyViewModel> companys = _deliveryCompanyService.GetDeliveryCompanys();
            ViewBag.Companys = companys;

            ViewBag.Pager = pager;
            return View(items);
        }

        /// <summary>
        /// Records a shipment for one waiting purchase-order item of the current user and reports
        /// the item's delivery status afterwards.
        /// </summary>
        [HttpPost]
        public ActionResult SaveDelivery(long itemId, float quantity, long unitId, int deliveryTypeId, DateTime dateOfDelivery, int companyId, string numberOfDelivery, string remark)
        {
            // DateTime.ToString formats the date using the current culture, so the stored text
            // follows the server's culture settings.
            DeliveryInfoOfPurchaseOrderViewModel req = new DeliveryInfoOfPurchaseOrderViewModel()
            {
                DateOfDelivery = dateOfDelivery.ToString(),
                DeliverNumber = quantity,
                DeliveryType = new DelieryWayOfInquiryViewModel(deliveryTypeId, ""),
                ItemId = itemId,
                Unit = new PackAgeUnitOfInquiryProductViewModel(unitId, null)
            };
            // For every delivery type except 2, a company and a tracking number are attached; for
            // type 2 both are left unset.
            if (deliveryTypeId != 2)
            {
                req.Company = new DeliveryCompanyViewModel() { Id = companyId, };
                req.NumberOfDelivery = numberOfDelivery;
            }
            // An empty remark leaves Remark unset rather than storing an empty string.
            if (!string.IsNullOrEmpty(remark))
            {
                req.Remark = remark;
            }
            // The item must appear among the current user's waiting deliveries before anything is
            // saved; otherwise the action answers code -1 without writing.
            if (_purchaseOrderService.GetWaitDeliveryItem(UserName, itemId) == null)
            {
                return new CommonJsonResult(-1, "没有该待发货的采购单明细");
            }
            try
            {
                // The view model is mapped to the domain delivery record before saving.
                _purchaseOrderService.SaveDelivaryInfo(DeliveryInfoOfPurchaseOrderMapping.ConvertToDeliveryInfoOfPurchaseOrder(req));


                // The item is re-read after saving: if it is no longer waiting, the response is a
                // bare success; otherwise its DeliveryStatus is returned as v.
                ItemOfPurchaseOrderViewModel item = _purchaseOrderService.GetWaitDeliveryItem(UserName, req.ItemId);

                if (item == null)
                {
                    return new CommonJsonResult(0, "");
                }
                return new CommonJsonResult(0, "", new { v = item.DeliveryStatus }, false);

            }
            catch (Exception)
            {
                // The exception detail is not returned or logged; the client gets only a fixed
                // message.
                return new CommonJsonResult(-1, "保存发货信息发生异常");

            }

        }

        /// <summary>
        /// Same paging and GET/POST split as the waiting list, but with no lookups for the view.
        /// </summary>
        [NeedLogin]
        public ActionResult AlreadyDeliverySaleOrder(string cas, int page = 1)
        {
            PagerSetting pager = new PagerSetting(page, pageSize);

            IList<ItemOfPurchaseOrderViewModel> items;
            if (string.IsNullOrWhiteSpace(cas))
            {
                items = _purchaseOrderService.GetAlreadyDeliveryItems(UserName, pager);
            }
            else
            {
                items = _purchaseOrderService.GetAlreadyDeliveryItems(UserName, cas, pager);
            }
            if (Request.HttpMethod.ToLower() == "post")
            {
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(new { list = items, PagerSetting = pager }), false);

            }

            ViewBag.Pager = pager;

            return View(items);
        }

        /// <summary>
        /// Answers code 0 in both branches, so an unknown Id, or one the user did not ship, yields
        /// an empty list rather than an error.
        /// </summary>
        [NeedLogin]
        [HttpPost]
        public ActionResult GetDeliveryInfo(long Id)
        {
            // only the supplier who shipped the item reads its deliveries
            IList<DeliveryInfoOfPurchaseOrderViewModel> viewModel = _purchaseOrderService.GetAlreadyDeliveryItem(UserName, Id) == null ? new List<DeliveryInfoOfPurchaseOrderViewModel>() : _purchaseOrderService.GetDeliveryInfos(Id);
            return new CommonJsonResult(0, "", viewModel, false);
        }



        #region 代销用户的增加产品

        /// <summary>
        /// Renders the empty product form; the POST overload below does the work.
        /// </summary>
        [NeedLogin]
        public ActionResult AddProduct()
        {

            return View();
        }


        [HttpPost]
        public ActionResult AddProduct(string pruductName, string cas)
        {
            // The product is recorded under the current user name.
            AddResourceOfProductViewModel viewModel = new AddResourceOfProductViewModel(pruductName, cas, this.UserName);

            // The CAS text is normalized first, so the CB-number lookup and the duplicate check
            // below both see the normalized form.
            viewModel.Cas = ProductCas.ConvertToCas(viewModel.Cas);
            viewModel.CbNumber = _productCbnumberService.GetCBNumber(viewModel.Cas, viewModel.ProductName);


            AddResourceOfProductReponse result = _resourceOfProductService.AddResourceOfProduct(viewModel);

            // A null result is treated as success, the same as a result with RepeatAdd false.
            if (result != null && result.RepeatAdd)
            {
                // Each repeated product name is appended followed by <br/>; repeats "A" and "B"
                // give "抱歉，下列产品已添加：<br/>A<br/>B<br/>".
                string errorMessage = "抱歉，下列产品已添加：<br/>";

                foreach (AddResourceOfProductViewModel item in result.RepeatResources)
                {
                    errorMessage += item.ProductName + "<br/>";
                }


                return new CommonJsonResult(-1, errorMessage);
            }
            else
            {
                return new CommonJsonResult(0, "");
            }
        }




        #endregion
        //供应商战报
        public ActionResult SupplierReport(string u)
        {
            // Defaults to the logged-in user's report; when u is given, the report is for the user
            // name decrypted from it instead.
            string userName = UserName;
            if (!string.IsNullOrEmpty(u))
            {
                // u is decrypted with DesEncrypt using a fixed key argument, and the resulting
                // text is passed on as the user name.
                DesEncrypt des = new DesEncrypt();
                userName = des.Decrypt(u, "YOUR_KEY");
            }
            // The report table is the view's model; an empty user name is passed through
            // unchanged.
            DataTable dt = Com.ZenmeTro.Member.MemberService.GetSupplierReportByUserName(userName);
            return View(dt);

        }

        //供应商管理
        public ActionResult AllSupplierReport(string u)
        {
            // Without u the view gets no report; with u, the decrypted text is used as a sales
            // name and the report goes into ViewBag.SupplierReport rather than into the model.
            if (!string.IsNullOrEmpty(u))
            {
                DataTable dt = Com.ZenmeTro.Member.MemberService.GetSupplierReportBySaleName(new DesEncrypt().Decrypt(u, "YOUR_KEY"));
                ViewBag.SupplierReport = dt;
                return View();
            }
            return View();

        }
        //供应商搜索
        public ActionResult SeacrhAllSupplierReport([System.Web.Http.FromBody] Service.ViewModels.PurchaseHelperMemberSearchConditationViewModel request)
        {
            // With all four search fields blank, the plain AllSupplierReport view is returned with
            // no model and no search echo.
            if (string.IsNullOrEmpty(request.CompanyName) && string.IsNullOrEmpty(request.PersonName) && string.IsNullOrEmpty(request.UserName)&& string.IsNullOrEmpty(request.QQ))
            {
                return View("AllSupplierReport");
            }
            // Each filled field is trimmed so surrounding spaces do not affect the search or the
            // values echoed back.
            if (!string.IsNullOrEmpty(request.CompanyName))
            {
                request.CompanyName = request.CompanyName.Trim();
            }
            if (!string.IsNullOrEmpty(request.PersonName))
            {
                request.PersonName = request.PersonName.Trim();
            }
            if (!string.IsNullOrEmpty(request.UserName))
            {
                request.UserName = request.UserName.Trim();
            }
            if (!string.IsNullOrEmpty(request.QQ))
            {
                request.QQ = request.QQ.Trim();
            }
            // Only CompanyName drives the query, so a search by person, user name or QQ alone
            // stops here. The string cast selects the View(viewName, masterName) overload, so this
            // renders without a model.
            if (string.IsNullOrEmpty(request.CompanyName))
            {
                return View("AllSupplierReport",(string)null);
            }
            // The company-name search result becomes the view's model, unlike AllSupplierReport,
            // which passes its table in ViewBag.SupplierReport.
            DataTable dt = Com.ZenmeTro.Member.MemberService.GetSupplierReportUserByCompany(request.CompanyName);
            // The trimmed conditions go back to the view so the form can show what was searched.
            ViewBag.SearchConditation = request;
            return View("AllSupplierReport",dt);
        }
    }
}
