/*
 * Builds the home page and a few small endpoints. Index picks a per-language view and data. For
 * en-us it loads new chemicals, inquiries, a paged image-product grid and English catalog roots.
 * For de-de and ja-jp it passes static catalogs. Any other language gets supply listings and a
 * catalog. ImageProduct_Global serves the same image-product data as a page on GET or as JSON on
 * POST, and GetIP echoes the caller's address as JSON.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using Com.ZenmeTro.M.WebStore.App_Start;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError, NoOverWriteAttibute]
    public class HomeController : Controller
    {
        private readonly IHotKeyWordService _hotService;
        private readonly IChemicalSupplyService _chemicalSupplyService;
        private readonly IChemicalService _chemicalService;
        private readonly IChemialCatalogService _chemicalCatalogService;

        public HomeController(IHotKeyWordService hotService,
            IChemicalSupplyService chemicalSupplyService,
            IChemicalService chemicalService,
            IChemialCatalogService chemicalCatalogService)
        {
            _hotService = hotService;
            _chemicalSupplyService = chemicalSupplyService;
            _chemicalService = chemicalService;
            _chemicalCatalogService = chemicalCatalogService;
        }

        [AcceptVerbs(HttpVerbs.Get)]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index(string language, int page = 1)
        {
            // Hot keywords are loaded before branching, so every home view gets ViewBag.Hots.
            IList<HotKeyWordViewModel> hotKeyWords = this._hotService.GetHotKeyWordViewModels(language);
            ViewBag.Hots = hotKeyWords;
            //域名下的默认页
            String strPath = "Index";
            // This pager is reused for the new-chemicals and supply queries; only the English
            // image grid uses the page argument.
            PagerSetting pager = new PagerSetting(0);
            //根据语言动态获取主页需要的字段内容
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                PagerSetting imagePager = new PagerSetting(page, 6);

                // View names are built by suffixing the base name, e.g. "Index" becomes
                // "Index.EN-US".
                strPath += ".EN-US";
                //new chemicals 
                IList<ChemicalForNewViewModel> chemicals;
                chemicals = _chemicalService.GetNewChemicals(language, pager);
                ViewBag.Chemicals = chemicals;
                ViewBag.InquiryList = _chemicalService.GetInquiryList();
                // ImageProduct_Globa is called twice with the same page and size 6; the first
                // result table feeds ImageProduct and the second feeds ImageProductPrice.
                ViewBag.ImageProduct = _chemicalService.ImageProduct_Globa(page, 6).Tables[0];
                ViewBag.ImageProductPrice = _chemicalService.ImageProduct_Globa(page, 6).Tables[1];
                IList<ChemialCatalogViewModel> catalogs = _chemicalCatalogService.GetChemicalCatalogRootEN();
                ViewBag.Roots = catalogs;
                ViewBag.Pager = imagePager;
                return View(strPath);
            }
            //德语
            else if (Regex.IsMatch(language, "^de-de$", RegexOptions.IgnoreCase))
            {
                strPath += ".DE-DE";
                // The German and Japanese pages take catalogs from static helpers instead of the
                // injected services.
                return View(strPath, DEIndexChemicalCatalog.GetChemicalCatalog());
            }
            //日语
            else if (Regex.IsMatch(language, "^ja-jp$", RegexOptions.IgnoreCase))
            {
                strPath += ".JA-JP";
                return View(strPath, JPIndexChemicalCatalog.GetChemicalCatalog());
            }
            else//中文主页
            {
                // Reached by zh-cn, ko-kr and any other language not matched above.
                IList<ChemicalSupplyViewModel> chemicalSupplys = _chemicalSupplyService.GetChemicalsForSupply(language, pager);
                ViewBag.ChemicalSupplys = chemicalSupplys;

                // The catalog is requested with id 0 and returned as the view model rather than
                // through ViewBag.
                var chemicalCatalog = _chemicalCatalogService.GetChemicalCatalog(new ChemicalCatalogIdRequestToService(0), language);
                return View(strPath, chemicalCatalog);
            }

        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ImageProduct_Global(int page = 1)
        {
            PagerSetting pager = new PagerSetting(page, 6);
            var data = _chemicalService.ImageProduct_Globa(page, 6);
            // The method name is lowercased before comparing, so a POST in any letter case returns
            // JSON; every other method renders the view with the pager in ViewBag.
            if (Request.HttpMethod.ToLower() == "post")
            {
                var model_Return = new { dt = data, pager = pager };

                // Json.NET serializes the data and the pager together into one string, which is
                // passed to CommonJsonResult with 0 and an empty string.
                return new CommonJsonResult(0, "", JsonConvert.SerializeObject(model_Return), false);
            }
            else
            {
                ViewBag.Pager = pager;
                return View(data);
            }
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Search()
        {
            // Keywords are always fetched for en-us, whatever language the request uses.
            IList<HotKeyWordViewModel> hotKeyWords = this._hotService.GetHotKeyWordViewModels("en-us");
            ViewBag.Hots = hotKeyWords;
            return View();
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetIP()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            JavaScriptSerializer js = new JavaScriptSerializer();
            string param = "true";
            try
            {
                dic.Add("success", param);
                // The response is a JSON object with string values: success is "true" and ip is
                // UserHostAddress.
                dic.Add("ip", this.Request.UserHostAddress);
                string result = js.Serialize(dic);
                return Content(result);
            }
            catch
            {
                dic.Add("success", "false");
                dic.Add("ip", "");
                string result = js.Serialize(dic);
                return Content(result);
            }
        }
    }
}
