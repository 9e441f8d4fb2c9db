/*
 * Builds the English inquiry form page by filling ViewBag with a message flag, login state,
 * nationality and package-unit lists, an optional supplier and the signed-in member's name and
 * email. The merge value is resolved in order: the "merge" cookie, then a JSON cookie named by the
 * datastr parameter, then the merge query parameter. A supplier is looked up only when both merge
 * and cbnumber end up non-empty.
 */
using Com.ZenmeTro.Model.Communications;
using Com.ZenmeTro.Model.ViewModel;
using Com.ZenmeTro.M.WebStore.Areas.WebApp.Controllers;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service;
using Com.ZenmeTro.Service.Communications;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Remoting.Contexts;
using System.Web;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    public partial class PurchaseController : WechatController
    {
        public ActionResult AddInquiryEn()
        {
            if (Request.QueryString["msg"] != null)
            {
                ViewBag.msg = Request.QueryString["msg"];
            }
            else
            {
                // With no msg parameter, the view gets the literal "error".
                ViewBag.msg = "error";
            }
            if (!string.IsNullOrEmpty(UserName))
            {
                ViewBag.NameCE = _InquiryService.GetSNationalityNameCE(UserName);
                ViewBag.IsLogin = "True";
            }
            else
            {
                ViewBag.IsLogin = "False";
            }
            ViewBag.nationality = _InquiryService.GetNationalityCE();
            ViewBag.unit = _InquiryService.GetPackAgeUnits();
            // The text "undefined" counts the same as an absent cbnumber, giving an empty string.
            string cbNumber = (Request.QueryString["cbnumber"] != null && Request.QueryString["cbnumber"] != "undefined") ? Request.QueryString["cbnumber"].ToString() : "";
            string proname = Request.QueryString["productName"] == null ? "" : Request.QueryString["productName"].ToString();
            string cas = Request.QueryString["cas"] == null ? "" : Request.QueryString["cas"].ToString();
            string merge = Request.Cookies["merge"] == null ? "" : Server.UrlDecode(Request.Cookies["merge"].Value);
            #region 取数据
            string str = Request.QueryString["datastr"] == null ? "" : Request.QueryString["datastr"].ToString();
            string add = "";
            // When datastr is given, the cookie it names replaces the merge cookie: a non-empty
            // cookie supplies its JSON "cbsid" field, and a missing or empty one clears merge so
            // the query string decides.
            if (!string.IsNullOrEmpty(str))
            {
                add = Request.Cookies[str] == null ? "" : HttpUtility.UrlDecode(Request.Cookies[str].Value);
                if (!string.IsNullOrEmpty(add))
                {
                    JObject obj = JObject.Parse(add);
                    merge = obj["cbsid"].ToString();
                }
                else
                {
                    merge = "";
                }
            }
            #endregion
            if (merge == "undefined")
            {
                merge = "";
            }
            // Example: no cookies and ?merge=5 gives merge "5".
            if (string.IsNullOrEmpty(merge))
            {
                merge = Request.QueryString["merge"] == null ? "" : Request.QueryString["merge"].ToString();
            }
            // Without both values no Supplier entry is set, so the view must handle its absence.
            if (!string.IsNullOrEmpty(merge) && !string.IsNullOrEmpty(cbNumber))
            {
                ViewBag.Supplier = _InquiryService.GetSupplier(merge, cbNumber);
            }
            if (!string.IsNullOrEmpty(UserName))
            {
                MemberViewModel model = _memberService.GetMemberInfo(UserName);
                ViewBag.Name = model.NameOfPerson;
                ViewBag.Email = model.Email;
            }
            // Called for anonymous visitors too, with whatever UserName holds.
            GetUserNameOperator(UserName);
            return View();
        }
    }
}
