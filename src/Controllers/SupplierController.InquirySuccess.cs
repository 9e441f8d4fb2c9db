/*
 * Handles a posted inquiry by building one request per selected supplier entry, looking up each
 * supplier's email and asking the inquiry service for the email content. It renders that content
 * as an HTML body in English or Chinese and sends one message to all gathered addresses. The
 * outcome is reported through ViewBag.Message on a view whose name depends on the language. A
 * second action loads a chemical and its synonyms for an English listing view.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.M.WebStore.ViewModels;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Com.ZenmeTro.Service.Interfaces;


using Com.ZenmeTro.Infrastructure.Email;
using Com.ZenmeTro.Service.Messages;

using Com.ZenmeTro.M.WebStore.Resources;


using Com.ZenmeTro.Service.ViewModels;
namespace Com.ZenmeTro.M.WebStore.Controllers
{
    public partial class SupplierController : BaseController
    {
        /// <summary>
        /// Requires a logged-in user, because UserName is copied into every inquiry request built
        /// here.
        /// </summary>
        [AcceptVerbs(HttpVerbs.Post)]
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult InquirySuccess(string language, InquiryerViewModel inquiryer)
        {
            // For example, "en-us" or "EN-US" gives "InquirySuccess.EN-US"; "ja-jp" keeps
            // "InquirySuccess".
            string viewName = "InquirySuccess";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
            }
            if (ModelState.IsValid)
            {
                IList<InquiryContentRequestToService> iqcs = new List<InquiryContentRequestToService>();
                // Sized to the company count so each recipient slot lines up with its entry; it
                // stays null when no supplier is found.
                var tos = new string[inquiryer.Companys.Length];
                int i = 0;
                foreach (var company in inquiryer.Companys)
                {
                    var iqc = new InquiryContentRequestToService();
                    iqc.ChemId = inquiryer.ChemId;
                    iqc.ContactName = inquiryer.Name;
                    iqc.Email = inquiryer.Email;
                    iqc.EQNote = inquiryer.Demand;
                    iqc.Fax = inquiryer.Fax;
                    iqc.Tel = inquiryer.Tel;
                    iqc.UserName = UserName;
                    iqc.CompanyName = inquiryer.CompanyName;
                    // Each entry is split on '|': for example "12|Q7" gives CBSID "12" and WUEQID
                    // "Q7", and supplier id 12 is looked up. The first part must parse as an int,
                    // and a second part must be present.
                    var subStrs = company.Split('|');
                    iqc.CBSID = subStrs[0];
                    iqc.WUEQID = subStrs[1];
                    var supplier = _supplierService.GetSupplier(new SupplierIdRequestToService(int.Parse(subStrs[0])), language);
                    tos[i++] = supplier == null ? null : supplier.Email;
                    iqcs.Add(iqc);
                }
                // The service turns the request list into content items, and each item adds its
                // own product and contact section to the body below.
                var emailContents = _inquiryService.GetInquiryContent(iqcs, language);
                var bodyBuilder = new StringBuilder();
                // This match is case-sensitive, unlike the view-name check, so only the exact
                // lowercase "en-us" takes the English text.
                if (Regex.IsMatch(language, "^en-us$"))
                {
                    bodyBuilder.Append(
                        "<a style=\"color:#0066CC;\" target=\"_blank\" href=\"http://www.inquiry-portal.example\"><b>From ZenmeTro Internet users Inquiry Information</b></a><BR><B>Inquiry Product Information:</B><BR>");
                }
                else
                {
                    bodyBuilder.Append("<a style=\"color:#0066CC;\" target=\"_blank\" href=\"http://www.inquiry-portal.example\"><b>来自ZenmeTro网络用户询价信息</b></a><BR><B>所询产品信息：</B><BR>");
                }
                foreach (var content in emailContents)
                {
                    if (Regex.IsMatch(language, "^en-us$"))
                    {
                        // Values are HTML-encoded so the submitted text shows as plain text inside
                        // the HTML mail body.
                        bodyBuilder.AppendFormat("Product Name:{0}<BR>", HttpUtility.HtmlEncode(content.EmailTitleEN));
                        bodyBuilder.AppendFormat("CAS:{0}<BR>", HttpUtility.HtmlEncode(content.CAS));
                        bodyBuilder.AppendFormat("Product and packaging specifications:{0}<BR>", HttpUtility.HtmlEncode(content.EQNote));
                        bodyBuilder.Append("<b>Inquiry's Contact Information:</b><BR>");
                        bodyBuilder.AppendFormat("Company Name:{0}<BR>", HttpUtility.HtmlEncode(content.CompanyName));
                        bodyBuilder.AppendFormat("Contact:{0}<BR>", HttpUtility.HtmlEncode(content.ContactName));
                        bodyBuilder.AppendFormat("Tel:{0}<BR>", HttpUtility.HtmlEncode(content.Tel));
                        bodyBuilder.AppendFormat("Fax:{0}<BR>", HttpUtility.HtmlEncode(content.Fax));
                        bodyBuilder.AppendFormat("Email:{0}<BR>", HttpUtility.HtmlEncode(content.Email));
                        bodyBuilder.Append("Please contact the company Inquiry，ZenmeTro Not to receive Any Offer！<BR>");
                    }
                    else
                    {
                        bodyBuilder.AppendFormat("产品名称：{0}<BR>", HttpUtility.HtmlEncode(content.EmailTitleEN));
                        bodyBuilder.AppendFormat("CAS号：{0}<BR>", HttpUtility.HtmlEncode(content.CAS));
                        bodyBuilder.AppendFormat("产品包装与规格要求：{0}<BR>", HttpUtility.HtmlEncode(content.EQNote));
                        bodyBuilder.Append("<b>询价公司联系信息：</b><BR>");
                        bodyBuilder.AppendFormat("公司名称：{0}<BR>", HttpUtility.HtmlEncode(content.CompanyName));
                        bodyBuilder.AppendFormat("联系人：{0}<BR>", HttpUtility.HtmlEncode(content.ContactName));
                        bodyBuilder.AppendFormat("联系电话：{0}<BR>", HttpUtility.HtmlEncode(content.Tel));
                        bodyBuilder.AppendFormat("联系传真：{0}<BR>", HttpUtility.HtmlEncode(content.Fax));
                        bodyBuilder.AppendFormat("电子邮件：{0}<BR>", HttpUtility.HtmlEncode(content.Email));
                        bodyBuilder.Append("请直接与询价公司联系，ZenmeTro不处理您的报价回复邮件！<BR>");
                    }
                }
                // Any exception in this block shows the failure message instead of propagating.
                // That includes an empty company list, where reading iqcs[0] throws.
                try
                {
                    if (Regex.IsMatch(language, "^en-us$"))
                    {
                        // The subject is a fixed prefix plus the first request's WUEQID, and all
                        // recipients get the same combined body.
                        EmailServiceFactory.GetEmailService().SendMail(tos, "ZenmeTro Inquiry" + iqcs[0].WUEQID, bodyBuilder.ToString());
                    }
                    else
                    {
                        EmailServiceFactory.GetEmailService().SendMail(tos, "ZenmeTro询价单" + iqcs[0].WUEQID, bodyBuilder.ToString());
                    }
                    
                    ViewBag.Message = Account.InquirySuccess;
                }
                catch
                {
                    ViewBag.Message = Account.InquiryFalid;
                }
            }
            else
            {
                // Invalid model state skips the lookups and sends no mail.
                ViewBag.Message = Account.InquiryFalid;
            }
            return View(viewName);
        }
        #region EN 
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult SupplierListEN(string id)
        {
            // The chemical and its synonyms are fetched by id with an empty language argument and
            // handed to the view through ViewBag.
            var viewName = "SupplierIndexEN";
            var resultChem = _chemicalService.GetChemical(new ChemicalIdRequestToService(id), "");
            ViewBag.Chemical = resultChem;
            var resultSym = _chemicalService.GetSynonym(new ChemicalIdRequestToService(id), "");
            ViewBag.Synonym = resultSym;
            return View(viewName);
        }
        #endregion
    }
}
