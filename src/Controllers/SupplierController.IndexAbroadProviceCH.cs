/*
 * Serves one chemical's supplier listing for China. It picks a localized view, loads the chemical,
 * its synonyms, its distribution areas and one page of suppliers for a province, and puts them in
 * ViewBag with the suppliers as the model. If no chemical is found, it returns the
 * NotSupportGobalization view instead. For zh-cn requests from IP type "A", it then sets
 * ViewBag.ShowHtmlState from the product count, the forbidden flag, the login state and the
 * company authentication ID.
 */
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using System.Web.Mvc;
using Com.ZenmeTro.Infrastructure.Utility;
using System;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.HttpModule;
namespace Com.ZenmeTro.M.WebStore.Controllers
{
    public partial class SupplierController : BaseController
    {
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult IndexAbroadProviceCH(string language)
        {
            // Of the five cultures the attribute accepts, only en-us and ja-jp get a suffixed view
            // name. zh-cn, de-de and ko-kr all use plain "IndexAbroad".
            string viewName = "IndexAbroad";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
            }
            else if (Regex.IsMatch(language, "^ja-jp$", RegexOptions.IgnoreCase))
            {
                viewName += ".JA-JP";
            }
         
            string chemicalId = Request.QueryString["CBNumber"];
            
            var areasForSuppliers = _supplierService.GetDistributionAreaForSupplier(new ChemicalIdRequestToService(chemicalId), BusinessRangeByCountryViewModel.CHINA, language:language);

            ChemicalViewModel chemicalViewModel = _chemicalService.GetChemical(new ChemicalIdRequestToService(chemicalId), language);
            if (chemicalViewModel == null)
            {
                return View("NotSupportGobalization");
            }
            ViewBag.Areas = areasForSuppliers;
            ViewBag.Chemical = chemicalViewModel;
            SynonymViewModel synonymViewModel = _chemicalService.GetSynonym(new ChemicalIdRequestToService(chemicalId), language);
            ViewBag.Synonym = synonymViewModel;
            string provID = Request.QueryString["ProvID"];
            string start = Request.QueryString["start"];
            ChemicalIdAndProviceIdRequestToService request = new ChemicalIdAndProviceIdRequestToService();
            request.ChemicalId = chemicalId;
            // Without a numeric ProvID the province defaults to 1001.
            int provinceId;
            request.ProviceId = int.TryParse(provID, out provinceId) ? provinceId : 1001;
            // start is a 1-based page number, so "3" gives index 2 and a missing or empty start
            // gives 0. A non-numeric start makes int.Parse throw.
            var index = string.IsNullOrEmpty(start) ? 0 : int.Parse(start) - 1;
            PagerSetting pager= new PagerSetting(index);
            var suppliers = _supplierService.GetSuppliers(request, BusinessRangeByCountryViewModel.CHINA, pagerSetting: pager, language: language);
            ViewBag.Pager = pager;
            ViewBag.AreaId = request.ProviceId;
            // State 0 is the default and stays in place unless the IP-type and zh-cn branch below
            // changes it.
            ViewBag.ShowHtmlState = 0;
            ViewBag.productNum = chemicalViewModel.dangerProductNum;
            ViewBag.CompanyAuthenticationID = "";
            ViewBag.ISGovermentforbidProduct = chemicalViewModel.ISGovermentforbidProduct;
            ViewBag.userNameStr = "false";
            if (!String.IsNullOrEmpty(UserName))
            {
                ViewBag.userNameStr = "true";
            }
            string ipType = _chemicalService.GetIPType(Request.UserHostAddress);
            if (ipType == "A" && Regex.IsMatch(language, "^zh-cn$", RegexOptions.IgnoreCase))
            {
           
                int productNum = 0;
                // A non-numeric product count is replaced with "0" so the int.Parse calls below
                // cannot throw.
                if (!int.TryParse(ViewBag.productNum, out productNum))
                {
                    ViewBag.productNum = "0";
                }
             
               
                //非登录  危险品
                if (int.Parse(ViewBag.productNum) == 0 && ViewBag.ISGovermentforbidProduct == "1")
                {
                
                    // State 3: there are no products and the forbidden flag is "1".
                    ViewBag.ShowHtmlState = 3;
                }
                // The conditions for states 3, 1 and 2 exclude one another by product count or
                // login state, so at most one of them is set.
                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "false")
                {
          
                    ViewBag.ShowHtmlState = 1;
                }
                //已登录
                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "true")
                {
            
                    // State 2 applies only when the logged-in user's company authentication ID
                    // parses to 0.
                    ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);
                    if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                    {
                        ViewBag.ShowHtmlState = 2;
                    }
                }
            }
            // The view named by viewName receives the supplier page as its model.
            return View(viewName, suppliers);
        }
    }
}
