/*
 * Serves the supplier pages of the store: a supplier detail page with a paged chemical catalogue,
 * news and activity lists with their single items, and an inquiry form. Each action loads its main
 * record through _supplierService, _chemicalService or _inquiryService for the requested language.
 * When that record comes back null, the action shows the "NotSupportGobalization" view instead.
 * The view name gets an ".EN-US" suffix when the language is en-us, so English pages use their own
 * views. Extra data reaches the views through ViewBag, while the main record is passed as the
 * model.
 */
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [NoOverWriteAttibute, HandleError]
    public partial class SupplierController : BaseController
    {
        /// <summary>
        /// 厂商详情
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Detail(string language, int id, int page)
        {
            string viewName = "Detail";
            // The match ignores case, so "EN-US" also picks the English view; every other language
            // keeps the base view name.
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
            }
            var supplier = _supplierService.GetSupplier(new SupplierIdRequestToService(id), language);
            if (supplier == null)
            {
                return View("NotSupportGobalization");
            }
            // The same PagerSetting goes to GetChemicals to select the catalogue slice and into
            // ViewBag so the view can draw the pager.
            var pagerSetting = new Infrastructure.Utility.PagerSetting(page);
            var chemicals = _chemicalService.GetChemicals(new SupplierIdRequestToService(id), language, pagerSetting);
            // The shown page number is page / 100 + 1 with integer division: page 0 to 99 gives 1,
            // and page 250 gives 3. This test is an exact, case-sensitive comparison, unlike the
            // regex above, so "ZH-CN" gets the English suffix.
            string titleSuffix = language == "zh-cn" ? "产品目录_第" + (page / 100 + 1) + "页_Zenmetro" : " Product Catalog_Page " + (page / 100 + 1) + "_Zenmetro";
            ViewBag.Title = string.Format("{0}{1}", supplier.Name, titleSuffix);
            // Only zh-cn pages get a Description; other languages set keywords only and leave
            // ViewBag.Description unset.
            if (language == "zh-cn")
            {
                ViewBag.KeyWords = supplier.Name + "，产品目录，联系电话，公司简介，用户评价";
                if (!string.IsNullOrEmpty(supplier.Summary))
                {
                    // The summary is normalised (&nbsp; turned into spaces, then whitespace
                    // trimmed) before measuring, so the 200-character cap applies to the cleaned
                    // text, not the stored HTML.
                    if (supplier.Summary.Replace("&nbsp;", " ").TrimWhiteSpace().Length > 200)
                    {
                        // A summary that is 350 characters after cleaning is cut to its first 200
                        // characters; the cleaning is repeated here because the earlier result is
                        // not kept.
                        ViewBag.Description = supplier.Summary.Replace("&nbsp;", " ").TrimWhiteSpace().Substring(0, 200);
                    }
                    else
                    {
                        ViewBag.Description = supplier.Summary.Replace("&nbsp;", " ").TrimWhiteSpace();
                    }
                }
                else
                {
                    // When the summary is null or empty, the description is built from the
                    // supplier name instead.
                    ViewBag.Description = supplier.Name + "产品目录，Zenmetro提供查询" + supplier.Name + "联系方式、产品、价格、现货和用户评价。";
                }
            }
            else
            {
                ViewBag.KeyWords = supplier.Name + ",Product Catalog, Contact Phone, Company Profile, User Evaluation";
            }

            ViewBag.Chemicals = chemicals;
            ViewBag.PagerSetting = pagerSetting;
            return View(viewName, supplier);
        }
        /// <summary>
        /// 厂商新闻资讯列表页面
        /// </summary>
        [SupportGobalization(Culture = "^zh-cn$")]
        public ActionResult NewList(string language, int id)
        {
            // The supplier is checked before the view name is chosen, so an unknown id never
            // reaches the news lookup.
            var supplier = _supplierService.GetSupplier(new SupplierIdRequestToService(id), language);
            if (supplier == null)
            {
                return View("NotSupportGobalization");
            }
            string viewName = "NewList";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
            }
            var news = _supplierService.GetNewsFromSupplier(new SupplierIdRequestToService(id), language);
            ViewBag.NewList = news;
            return View(viewName, supplier);
        }
        /// <summary>
        /// 厂商新闻资讯详情页面
        /// </summary>
        public ActionResult NewDetail(string language, int id)
        {
            // Here id is the news item's id, not a supplier id; the owning supplier is found
            // afterwards through cms.SupplierId.
            var cms = _supplierService.GetNewFromSupplier(id, language);
            if (cms == null)
            {
                return View("NotSupportGobalization");
            }
            string viewName = "NewDetail";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
            }
            // The supplier fetched here is not null-checked; it only feeds ViewBag.Supplier, while
            // the news item stays the model.
            var supplier = _supplierService.GetSupplier(new SupplierIdRequestToService(cms.SupplierId), language);
            ViewBag.Supplier = supplier;
            // Related news is looked up by the item's supplier, not by the item itself.
            var relatedNews = _supplierService.GetRelatedNewsFromSupplier(new SupplierIdRequestToService(cms.SupplierId), language);
            ViewBag.RelatedNews = relatedNews;
            return View(viewName, cms);
        }

        /// <summary>
        /// 厂商活动资讯列表页面
        /// </summary>
        public ActionResult ActivitiesList(string language, int id)
        {
            var supplier = _supplierService.GetSupplier(new SupplierIdRequestToService(id), language);
            if (supplier == null)
            {
                return View("NotSupportGobalization");
            }
            string viewName = "ActivitiesList";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
            }
            var activities = _supplierService.GetActivitiesForSuppliers(new SupplierIdRequestToService(id), language);
            ViewBag.Activities = activities;
            return View(viewName, supplier);
        }
        /// <summary>
        /// 厂商活动资讯详情页面
        /// </summary>
        public ActionResult ActivitiesDetail(string language, int id)
        {
            // As in NewDetail, id names one activity, and its SupplierId leads to the supplier
            // shown alongside it.
            var cms = _supplierService.GetActivitiesForSupplier(id, language);
            if (cms == null)
            {
                return View("NotSupportGobalization");
            }
            string viewName = "ActivitiesDetail";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
            }
            var supplier = _supplierService.GetSupplier(new SupplierIdRequestToService(cms.SupplierId), language);
            ViewBag.Supplier = supplier;
            return View(viewName, cms);
        }

        /// <summary>
        /// 厂商询价支持
        /// </summary>
        [AcceptVerbs(HttpVerbs.Post)]
        [NeedLogin, SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Inquiry(string language, string id, string[] supplierId)
        {
            // The request joins id, the user name from the base controller and the posted
            // supplierId array, which is set as CBSID.
            var request = new InquiryEnterRequestToService(id, this.UserName) { CBSID = supplierId };
            var enters = _inquiryService.GetInquiryEnterPrises(request, language);
            ViewBag.Enters = enters;
            string viewName = "Inquiry";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
            }
            // No model is passed; the view gets both the enterprises and the id only through
            // ViewBag.
            ViewBag.ChemId = id;
            return View(viewName);
        }
    }
}
