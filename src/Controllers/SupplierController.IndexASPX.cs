/*
 * Builds the supplier listing page for one chemical, chosen by the CBNumber query value, in the
 * requested language. It loads distribution areas, chemical details, product images, description
 * and synonyms into ViewBag, then fetches one page of suppliers for a province. For an IP of type
 * "A" on the zh-cn interface, it sets ShowHtmlState from the dangerous-product count, the
 * government-forbid flag, login state and company authentication.
 */
using System.Collections.Generic;
using System;
using System.Web;
using System.Web.Routing;
using System.Web.Security;
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Data;
using Com.ZenmeTro.Service;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Infrastructure.Utility;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.M.WebStore.App_Start;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    public partial class SupplierController : BaseController
    {
        [SupportGobalizationAttribute(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult IndexASPX(string language)//此action支持多语言
        {
            string viewName = "Index";
            var chemicalId = Request.QueryString["CBNumber"];
            // Languages other than en-us and ja-jp keep the plain "Index" view.
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
                viewName += ".EN-US";//表示在当前的视图下查找Index.EN-US.cshtml
            else if (Regex.IsMatch(language, "^ja-jp$", RegexOptions.IgnoreCase))
                viewName += ".JA-JP";//表示在当前的视图下查找Index.JA-JP.cshtml
            IList<DistributionAreaForSupplierViewModel> localAreas = _supplierService.GetDistributionAreaForSupplier(new ChemicalIdRequestToService(chemicalId), BusinessRangeByCountryViewModel.All, language);
            ChemicalViewModel chemicalDetail = _chemicalService.GetChemical(new ChemicalIdRequestToService(chemicalId), language);
            // Returning here means the later null check on chemicalDetail always passes, and the
            // reads of its fields further down never see null.
            if (chemicalDetail == null)
            {
                return View("NotSupportGobalization");//找不到此产品
            }

            ViewBag.Areas = localAreas;
            ViewBag.Chemical = chemicalDetail;
            ViewBag.dtImageProduct = null;
            ViewBag.dtImageProductPrice = null;
            ViewBag.productDescription = "";
            if (chemicalDetail != null)
            {
                if (!string.IsNullOrEmpty(chemicalDetail.Id))
                {
                    DataSet ds = _chemicalService.GetImageProduct(chemicalDetail.Id);
                    if (ds != null&&ds.Tables.Count>0)
                    {
                        ViewBag.dtImageProduct = ds.Tables[0];
                        // A missing second table becomes an empty DataTable, so whenever the first
                        // table is set, the price table is set too.
                        ViewBag.dtImageProductPrice = ds.Tables.Count > 1 ? ds.Tables[1] : new DataTable();
                    }
                    ViewBag.productDescription = _chemicalService.GetProductDescription(chemicalDetail.Id);
                }
            }
            SynonymViewModel synonymViewModel = _chemicalService.GetSynonym(new ChemicalIdRequestToService(chemicalId), language);
            ViewBag.Synonym = synonymViewModel;
            var provID = Request.QueryString["ProvID"];
            var pageNumber = Request.QueryString["start"];
            ChemicalIdAndProviceIdRequestToService request = new ChemicalIdAndProviceIdRequestToService();
            request.ChemicalId = chemicalId;
            // With no ProvID the province is 1000, and a non-numeric ProvID makes int.Parse throw.
            request.ProviceId = String.IsNullOrEmpty(provID) ? 1000 : int.Parse(provID);//默认为中国大陆
            // The query value is one-based and the pager index zero-based: start=3 gives 2, no
            // start gives 0; checked makes start equal to int.MinValue throw instead of wrapping.
            int pageNumberInt = String.IsNullOrEmpty(pageNumber) ? 0 : checked(int.Parse(pageNumber) - 1);
            PagerSetting pager = new PagerSetting(pageNumberInt);
            IList<SupplierViewModel> suppliers = _supplierService.GetSuppliers(request, BusinessRangeByCountryViewModel.All, pager, language);
            ViewBag.Pager = pager;
            ViewBag.AreaId = String.IsNullOrEmpty(provID) ? 1000 : int.Parse(provID);
            // State 0 is the default and stays unless one of the checks below applies.
            ViewBag.ShowHtmlState = 0;
            ViewBag.productNum = chemicalDetail.dangerProductNum;
            ViewBag.CompanyAuthenticationID = "";
            ViewBag.ISGovermentforbidProduct = chemicalDetail.ISGovermentforbidProduct;
            ViewBag.userNameStr = "false";
            if (!string.IsNullOrEmpty(UserName)) ViewBag.userNameStr = "true";

            string ipType = _chemicalService.GetIPType(Request.UserHostAddress);
            if (ipType == "A" && Regex.IsMatch(language, "^zh-cn$", RegexOptions.IgnoreCase))
            {//IP为A类，并且中文界面下
                int productnum = 0;
                // A product count that is not an integer is treated as "0", so the int.Parse calls
                // below can read it.
                if (!int.TryParse(ViewBag.productNum, out productnum))
                {
                    ViewBag.productNum = "0";
                }
                // State 3 is for no dangerous products but the government-forbid flag equal to
                // "1".
                if (int.Parse(ViewBag.productNum) == 0 && ViewBag.ISGovermentforbidProduct == "1")
                {
                    ViewBag.ShowHtmlState = 3;
                }
                // The count conditions here and below cannot both hold with state 3, and login
                // decides between states 1 and 2, so at most one of the three is set.
                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "false")
                {//危化品，要求登陆
                    ViewBag.ShowHtmlState = 1;
                }
                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "true")
                {
                    ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);
                    // State 2 is for a logged-in user whose company authentication ID parses to 0;
                    // any other value leaves the state unchanged.
                    if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                    {
                        ViewBag.ShowHtmlState = 2;
                    }
                }
            }
            
            // The view receives the supplier page as its model, and reads everything else from
            // ViewBag.
            return View(viewName, suppliers);
        }
        
    }
}
