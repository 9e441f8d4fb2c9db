/*
 * Renders the localized supplier list page for one chemical id. It loads distribution areas,
 * chemical details, product images, description and synonyms into ViewBag, then pages suppliers by
 * the ProvID and start query values. It also picks a contact-panel state and returns a view chosen
 * by language. A visit log is filled in first, given language-specific values, and saved only at
 * the end.
 */
using Com.ZenmeTro.Supplier.Management;
using System;
using System.Web;
using System.Web.Mvc;

using System.Text;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.MDatabase;
using Com.ZenmeTro.Service;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.Member.Repository;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    /// <summary>
    /// 供应商列表
    /// </summary>
    public partial class SupplierController : BaseController
    {
        /// <summary>
        /// The pattern accepts five cultures, but only en-us and ja-jp get their own view below;
        /// zh-cn, de-de and ko-kr use the plain Index view.
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [IPLimit]
        public ActionResult Index(string language, string id)
        {
            // These log values describe the Chinese page; the en-us and ja-jp branches overwrite
            // TwoModule and PageUrl.
            LogInfo loginfo = new LogInfo();
            loginfo.Module = "BookScore";
            loginfo.LogType = "4";
            loginfo.TwoModule = "CN";
            loginfo.PageUrl = "MProdSupplierGN";
            loginfo.CBNumber = Com.ZenmeTro.Utils.Utils.GetString(id);
            loginfo.IP = Request.UserHostAddress;  //还会有对应的IP地址
            loginfo.LoginUserName = UserName;  //还会有登录的用户名
            string indexView = "Index";
            // The match ignores case, so "EN-US" gives the view name "Index.EN-US".
            if (Regex.IsMatch(language, @"^en-us$", RegexOptions.IgnoreCase))
            {
                indexView += ".EN-US";
                loginfo.TwoModule = "EN";
                loginfo.PageUrl = "MProdSupplierGNEN";
            }
            else if (Regex.IsMatch(language, @"^ja-jp$", RegexOptions.IgnoreCase))
            {
                indexView += ".JA-JP";
                loginfo.TwoModule = "JP";
                loginfo.PageUrl = "MProdSupplierGNJP";
            }
            var areas = _supplierService.GetDistributionAreaForSupplier(new ChemicalIdRequestToService(id), BusinessRangeByCountryViewModel.供应商基本信息, language);
            //产品信息
            var chemical = _chemicalService.GetChemical(new ChemicalIdRequestToService(id), language);
            // Returning here skips MLog.AddLog, so an unknown chemical writes no visit log.
            if (chemical == null)
            {
                return View("NotSupportGobalization");
            }
            //产品信息
            ViewBag.dtImageProduct = null;
            ViewBag.dtImageProductPrice = null;
            ViewBag.productDescription = "";
            if (chemical != null)
            {
                if (!string.IsNullOrEmpty(chemical.Id))
                {

                    var sdsProduct = _chemicalService.GetImageProduct(chemical.Id);
                    if (sdsProduct != null && sdsProduct.Tables.Count > 0)
                    {
                        ViewBag.dtImageProduct = sdsProduct.Tables[0];
                        ViewBag.dtImageProductPrice = sdsProduct.Tables[1];
                    }
                    ViewBag.productDescription = _chemicalService.GetProductDescription(chemical.Id);
                }
            }
            //trade
            ViewBag.Areas = areas;
            ViewBag.Chemical = chemical;
            //synonym
            var synonym = _chemicalService.GetSynonym(new ChemicalIdRequestToService(id), language);
            ViewBag.Synonym = synonym;

            var provID = Request.QueryString["ProvID"];//省地区
            var point = Request.QueryString["start"];//页数：分页
            var idAndProviceIdRequestToService = new ChemicalIdAndProviceIdRequestToService();
            idAndProviceIdRequestToService.ChemicalId = id;
            // A ProvID value that is not an integer makes int.Parse throw instead of falling back
            // to 1000.
            idAndProviceIdRequestToService.ProviceId = string.IsNullOrEmpty(provID) ? 1000 : int.Parse(provID); //默认为1000,所有供应商的数据
            //point 0开始 start从1开始
            var startCount = string.IsNullOrEmpty(point) ? 0 : checked(int.Parse(point) - 1);
            // The 1-based start value becomes a 0-based index, so start=3 gives 2 and a missing
            // start gives 0; checked makes start=-2147483648 throw OverflowException.
            var pagerSetting = new PagerSetting(startCount);

            var model = _supplierService.GetSuppliers(idAndProviceIdRequestToService,
                BusinessRangeByCountryViewModel.供应商基本信息, pagerSetting, language);

            // This is the same PagerSetting object that GetSuppliers received, so the view sees
            // the paging state that call left in it.
            ViewBag.Pager = pagerSetting;
            #region 供应商产品默认显示联系方式的html页面
            // This is computed exactly as ProviceId was, so it throws on the same input.
            ViewBag.AreaId = string.IsNullOrEmpty(provID) ? 1000 : int.Parse(provID);
            // The state stays 0 unless the IP type is "A" and the language is zh-cn; the checks
            // below may set 3, 1 or 2.
            ViewBag.ShowHtmlState = 0;  //没选择供应商产品不显示联系供应商
            ViewBag.productNum = chemical.dangerProductNum;  //产品编号
            ViewBag.CompanyAuthenticationID = "";
            ViewBag.ISGovermentforbidProduct = chemical.ISGovermentforbidProduct;
            ViewBag.userNameStr = "false"; //无登录
            if (!string.IsNullOrEmpty(UserName))
            {
                ViewBag.userNameStr = "true"; //有登录
            }
            string ipType = _chemicalService.GetIPType(Request.UserHostAddress);
            if (ipType == "A" && Regex.IsMatch(language, @"^zh-cn$", RegexOptions.IgnoreCase))
            { //危化品黑名单.
                int productNum = 0;
                // Because ViewBag is dynamic, TryParse runs on the stored string; a value such as
                // "abc" is replaced with "0", so the Int32.Parse calls below cannot fail on it.
                if (!Int32.TryParse(ViewBag.productNum, out productNum))
                { //不是可以数字的话,让其为0
                    ViewBag.productNum = "0";
                }

                // The three checks do not overlap. State 3 needs product number 0 and the flag
                // "1". States 1 and 2 need a number above 0 and differ only by login.
                if (Int32.Parse(ViewBag.productNum) == 0 && ViewBag.ISGovermentforbidProduct == "1")
                {
                    ViewBag.ShowHtmlState = 3;
                }
                if (Int32.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "false")
                {
                    ViewBag.ShowHtmlState = 1;  //显示联系供应商
                }
                if (Int32.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "true")
                { //当用户登录之后显示

                    ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);
                    // Only a parsed value of 0 sets state 2; any other id leaves the state at 0.
                    if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                    { //资质认证表中,没有相关记录
                        ViewBag.ShowHtmlState = 2;
                    }
                }

            }
            #endregion
            // The log is written after every earlier step has succeeded, just before the view is
            // returned.
            MLog.AddLog(loginfo, "");
            return View(indexView, model);
        }
    }
}
