/*
 * Serves two chemical price pages. The Chinese CAS page loads supplier price rows, rewrites each
 * row's URL keywords, and adds property, related-chemical and chemical data through ViewBag. If
 * there are no rows, it shows the NotSupportGobalization view instead. The English page first
 * resolves its free-form id to a CB number, and every later lookup is keyed on that number. It
 * pages reagent prices five per page, works out the page count, and picks a keyword and order id
 * for main products. It also logs the visit before rendering.
 */
namespace Com.ZenmeTro.M.WebStore.Controllers
{
    using System.Collections.Generic;
    using System.Web.Mvc;
    using Com.ZenmeTro.M.WebStore.App_Start;
    using Com.ZenmeTro.M.WebStore.WebBase;
    using Com.ZenmeTro.Service.Interfaces;
    using Com.ZenmeTro.Service.Messages;
    using Com.ZenmeTro.Utils;

    [HandleError]
    [NoOverWriteAttibute]
    public class PriceController : Controller
    {
        /// <summary>
        /// These services come in through the constructor and are never reassigned; _service is
        /// used only for the main-product lookup.
        /// </summary>
        private readonly ISupplierChemicalPriceService _supplierChemicalPriceService;
        private readonly IChemicalService _chemicalService;
        private readonly IMsdsService _msdsService;
        private readonly IChemicalNewsService _service;


        public PriceController(ISupplierChemicalPriceService supplierChemicalPriceService, IChemicalService chemicalService, IMsdsService msdsService, IChemicalNewsService service)
        {
            _supplierChemicalPriceService = supplierChemicalPriceService;
            _chemicalService = chemicalService;
            _msdsService = msdsService;
            _service = service;
        }

        /// <summary>
        /// 中文版cp页面
        /// </summary>
        /// <param name="language">语言版本</param>
        /// <param name="id">为cas</param>
        /// <returns></returns>
        [SupportGobalization(Culture = "^zh-cn$")]
        public ActionResult ChemicalPriceForCas(string language, string id)
        {
            IList<Com.ZenmeTro.Service.ViewModels.SupplierChemicalPriceViewModel> supplierChemicalPriceList = _supplierChemicalPriceService.GetSupplierChemicalPrices(new CasRequestToService(id), language);
            // This guard must run first, because the lookups below index
            // supplierChemicalPriceList[0], which would throw on an empty list.
            if (supplierChemicalPriceList.Count == 0)
            {
                return View("NotSupportGobalization");
            }
            // Each row's keyword field is replaced in place with the service's rewritten value, so
            // the view receives the rewritten form.
            foreach (var price in supplierChemicalPriceList)
            {
                price.KeyWordsToREWriteUrl = _supplierChemicalPriceService.REWriteUrl(price.KeyWordsToREWriteUrl);
            }
            ViewBag.PriceProperty = _supplierChemicalPriceService.GetSupplierChemicalPriceProperty(new CasRequestToService(id), language);
            //获取相关化学品
            var relateChemical = _chemicalService.GetChemicals(new ChemicalIdRequestToService(supplierChemicalPriceList[0].Id) { SymbolType = "CP" }, language);
            ViewBag.RelateChemicals = relateChemical;
            // Both this lookup and the related-chemicals lookup use the Id of the first price row,
            // not the CAS id, so when a CAS has several rows the extra data comes from the first
            // one.
            var chemical = _chemicalService.GetChemical(new ChemicalIdRequestToService(supplierChemicalPriceList[0].Id), language);
            ViewBag.Chemical = chemical;
            return View(supplierChemicalPriceList);
        }

        /// <summary>
        /// 产品英文详情页CP
        /// </summary>
        /// <param name="id">为产品名、cas号、化合物IUPAC命名等3种参数任意一种</param>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult SupplierPriceEN(string id, int page = 0)
        {
            // The raw id is kept for the view and reused later as ShowName and as a fallback
            // keyword.
            ViewBag.ID = id;
            //通过产品名、cas号、化合物IUPAC命名取CBNumber
            var productCBNumber = _supplierChemicalPriceService.GetProductCBNumberByName(id);
            const string viewName = "SupplierPriceEN";
            var freeProductPriceViewModel = _supplierChemicalPriceService.GetFreeProductPrice(productCBNumber);

            // The default page of 0 maps to page 1, and any other value passes through unchanged;
            // for example, page=0 gives currentPage 1 and page=3 stays 3.
            int currentPage = page == 0 ? 1 : page;
            const int pageSize = 5;
            var reagentPriceViewModel = _supplierChemicalPriceService.GetProductReagentPrice(productCBNumber, currentPage, pageSize);
            //获取化学产品属性值
            var productPropertyViewModel = _supplierChemicalPriceService.GetProductProperty(productCBNumber,"b");

            var relatedProduct = _supplierChemicalPriceService.GetRelatedProduct(productCBNumber);

            // The visitor's address is passed to this call and to the GHS, H-code, P-code and
            // description lookups.
            var relatedSupplier = _supplierChemicalPriceService.GetProductSuppliersByCBNumberNoTelFax(productCBNumber, Request.UserHostAddress);
            var ghs = _msdsService.GetGHS(new ChemicalIdRequestToService(productCBNumber), "en-us", Request.UserHostAddress);
            var productViewModel = _supplierChemicalPriceService.GetProductRelatedProduct(productCBNumber);//Supplier CP页Related Products for 模块

            // The H-code and P-code calls differ only in their last argument, and both are fixed
            // to en-us, like the GHS call.
            var hCode = _msdsService.GetGHSPHCode(new ChemicalIdRequestToService(productCBNumber), "en-us", Request.UserHostAddress, "HCode");

            ViewBag.HCode = hCode;

            var pCode = _msdsService.GetGHSPHCode(new ChemicalIdRequestToService(productCBNumber), "en-us", Request.UserHostAddress, "PCode");

            ViewBag.PCode = pCode;

            ViewBag.CASURL = _chemicalService.GetCasDBUrl(new ChemicalIdRequestToService(productCBNumber) { SymbolType = "C" }, "en-us");
            ViewBag.GHS = ghs;
            ViewBag.ShowName = id;
            ViewBag.DescriptionInfo = _supplierChemicalPriceService.GetProductDescriptionInfo(productCBNumber, "EN", Request.UserHostAddress);

            

            //获取standsymbo属性值
            ViewBag.StandSymbol = _supplierChemicalPriceService.GetStandSymbolProduct(productCBNumber, "A");

            ViewBag.ProductPrice = freeProductPriceViewModel;
            ViewBag.ReagentPrice = reagentPriceViewModel;
            ViewBag.Property = productPropertyViewModel;
            ViewBag.RelatedProduct = relatedProduct;
            ViewBag.RelatedSupplier = relatedSupplier;
            ViewBag.Product = productViewModel;

            // The total is read from RecordCount on the first row only and parsed as a double, so
            // the division is not integer division; for example, 12 records / 5 = 2.4, which the
            // ceiling turns into 3 pages. A non-numeric RecordCount makes double.Parse throw.
            if (reagentPriceViewModel != null && reagentPriceViewModel.Count > 0)
            {
                double recordCount = double.Parse(reagentPriceViewModel[0].RecordCount);
                ViewBag.PageCount = System.Math.Ceiling(recordCount / pageSize);
                ViewBag.PageSize = pageSize;
                ViewBag.Page = currentPage;
                ViewBag.RecordCount = recordCount;
                ViewBag.CBNumber = productCBNumber;
            }
            else
            {
                // For a null or empty reagent list the page count is 0, and PageSize and
                // RecordCount are left unset in ViewBag.
                ViewBag.PageCount = 0;
                ViewBag.Page = currentPage;
                ViewBag.CBNumber = productCBNumber;
            }

            // The log entry is filled here but written only at the end, after the main-product
            // lookup.
            LogInfo logInfo = new LogInfo();
            logInfo.Module = "BookScore";
            logInfo.LogType = "4";
            logInfo.TwoModule = "EN";
            logInfo.PageUrl = "MPriceEN";
            logInfo.CBNumber = Utils.GetString(productCBNumber);
            logInfo.IP = Request.UserHostAddress;
            // Only the first row of the first table is read; a null result, no tables or no rows
            // leave isMainProduct false and every string empty.
            var data = _service.ProductIsMainProduct(productCBNumber);//判断是否主打品
            bool isMainProduct = false;
            string productEnName = "", prodENameOrder = "", cas = "", casOrder = "", cbNumberOrder = "";

            if (data != null && data.Tables.Count > 0)
            {
                if (data.Tables[0].Rows.Count > 0)
                {
                    isMainProduct = (data.Tables[0].Rows[0]["IsMainProduct"].ToString() == "1");
                    productEnName = data.Tables[0].Rows[0]["ProductEnName"].ToString();
                    prodENameOrder = data.Tables[0].Rows[0]["ProdENameOrder"].ToString();
                    cas = data.Tables[0].Rows[0]["CAS"].ToString();
                    casOrder = data.Tables[0].Rows[0]["CasOrder"].ToString();
                    cbNumberOrder = data.Tables[0].Rows[0]["CBNumberOrder"].ToString();
                }
            }
            // For a main product, a name of up to 50 characters becomes the keyword with its own
            // order value. A longer name falls back to the CAS with casOrder, or to the raw id
            // with cbNumberOrder when the CAS is empty; for example, a 60-character name with a
            // CAS present gives KWD = cas. Non-main products leave KWD and orderId unset.
            if (isMainProduct)
            {
                if (productEnName.Length > 50)
                {
                    if (!string.IsNullOrEmpty(cas))
                    {
                        ViewBag.KWD = cas;
                        ViewBag.orderId = casOrder;
                    }
                    else
                    {
                        ViewBag.KWD = id;
                        ViewBag.orderId = cbNumberOrder;
                    }
                }
                else
                {
                    ViewBag.KWD = productEnName;
                    ViewBag.orderId = prodENameOrder;
                }
            }
            ViewBag.isMainProduct = isMainProduct;

            MLog.AddLog(logInfo, "");

            // The view is named explicitly through the viewName constant, so the view that renders
            // does not depend on the action name.
            return View(viewName);
        }
    }
}
