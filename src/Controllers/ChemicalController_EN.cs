/*
 * Serves two English-language mobile store pages for chemical products: a product detail page and
 * the root of the chemical catalog. The detail action loads a product's data set and its
 * supplier's data set through SupplierProduct and splits them into separate tables. From those
 * tables it builds the page title, meta tags and breadcrumb, writes a visit log entry, and hands
 * everything to the view as one dictionary. The catalog action passes the root catalog entries to
 * its view through ViewBag. Services are set through the constructor and kept in read-only fields.
 */
using System;
using System.Web.Mvc;

using System.Data;
using System.Collections.Generic;


using Com.ZenmeTro.Supplier.Management.SupplierProduct;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.MDatabase;
using Com.ZenmeTro.Supplier.Management.SupplierManagement;
using Com.ZenmeTro.Utils;
using MyCmn;
using Com.ZenmeTro.M.WebStore.Extend;
using Com.ZenmeTro.M.WebStore.HttpModule;
using Com.ZenmeTro.M.Model;
using Com.ZenmeTro.M.WebStore.App_Start;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError]
    [NoOverWriteAttibute]
    public partial class ChemicalController : BaseController
    {
        /// <summary>
        /// Set once in the constructor. The detail action uses none of these and works through
        /// SupplierProduct instead.
        /// </summary>
        private readonly IChemicalService _chemicalService;
        private readonly ICasIndexService _casIndexService;
        private readonly ISupplierService _supplierService;
        private readonly IChemicalNewsService _chemicalNewsService;
        private readonly IChemicalSupplyService _chemicalSupplyService;
        private readonly IMsdsService _msdsService;
        private readonly IChemialCatalogService _chemialCatalogService;
        private readonly ISupplierChemicalPriceService _supplierChemicalPriceService;
        private readonly IChemicalNewsService _service;

        public ChemicalController(IChemicalService chemicalService, ICasIndexService casIndexService, ISupplierService supplierService,
            IChemicalNewsService chemicalNewsService, IChemicalSupplyService chemicalSupplyService, IMsdsService msdsService,
            IChemialCatalogService chemialCatalogService, ISupplierChemicalPriceService supplierChemicalPriceService, IChemicalNewsService service)
        {
            _chemicalService = chemicalService;
            _casIndexService = casIndexService;
            _supplierService = supplierService;
            _chemicalNewsService = chemicalNewsService;
            _chemicalSupplyService = chemicalSupplyService;
            _msdsService = msdsService;
            _chemialCatalogService = chemialCatalogService;
            _supplierChemicalPriceService = supplierChemicalPriceService;
            _service = service;
        }

        /// <summary>
        /// The pattern accepts exactly five culture codes and is anchored at both ends, so "en-us"
        /// matches but "en-gb" and "en-us-x" do not.
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductDetailEN( string language, string id)
        {
            // Every value the ProductDetail_EN view reads is stored here under a fixed key, so
            // renaming a key means changing the view as well.
            Dictionary<string, Object> dicResult = new Dictionary<string, Object>();
            string viewName = "ProductDetail_EN";

            SupplierProduct spp = new SupplierProduct();
            DataSet dsProductDetail = spp.GetProductDetailById(id);
            DataSet dsSupplierBusinessModel = spp.GetSupplierInfoByProductId(id);
            // The detail data set is read by position: table 0 holds images, 1 packages, 2 the
            // product row and 3 elements. Reordering the query output would shift all of these.
            DataTable dtProduct = dsProductDetail.Tables[2];
            if (dtProduct.Rows.Count <= 0)
            {
                // An empty product table marks the response 404 and ends the request pipeline
                // early. This method still keeps running and builds the model.
                Response.StatusCode = 404;
                HttpContext.ApplicationInstance.CompleteRequest();

            }
            DataTable dtSupplier = dsSupplierBusinessModel.Tables[0];

            string CBNumber = "";
            string strProEName = "";
            // With no product row, CBNumber and ProdEName stay empty strings instead of failing on
            // Rows[0].
            if (dtProduct.Rows.Count > 0)
            {
                CBNumber = Utils.Utils.GetString(dtProduct.Rows[0], "CBNumber");
                strProEName = Utils.Utils.GetString(dtProduct.Rows[0], "ProdEName");
            }
       
            // When there is no supplier row the id falls back to "0", which is then passed to
            // GetUrlMark and stored as cbsid.
            string CBSID = dtSupplier.Rows.Count>0?dtSupplier.Rows[0]["CBSID"].ToString():"0";
            
            dicResult.Add("_urlMark", spp.GetUrlMark(CBSID));
            dicResult.Add("dtBusinessModelTable", dsSupplierBusinessModel.Tables[1]);
            dicResult.Add("dtSupplier", dtSupplier);
            dicResult.Add("dtElements", dsProductDetail.Tables[3]);
            dicResult.Add("dtImgs", dsProductDetail.Tables[0]);
            dicResult.Add("dtPackage", dsProductDetail.Tables[1]);
            dicResult.Add("ProductDetail", dtProduct);
            dicResult.Add("CBNumber", CBNumber);
            dicResult.Add("ProdEName", strProEName);
            dicResult.Add("ListBreadLine", spp.GetBreadLine(CBNumber, strProEName));
            dicResult.Add("cbsid", CBSID);
            dicResult.Add("Title", spp.GetProductDetailTitle(dtProduct, dtSupplier));
            dicResult.Add("MetaKeywords", spp.GetProductDetailMetaKeywords(dtProduct));
            dicResult.Add("MetaDescription", spp.GetProductDetailMetaDescription(dtProduct, dtSupplier));
            // Recommendations are loaded by the same product id and handed to the view as a whole
            // data set.
            DataSet dsRecommendedProduct = spp.GetRecommendedProduct(id);
            dicResult.Add("RecommendedProduct", dsRecommendedProduct);
            #region 访问日志
            // Each view of this page adds one log record with fixed module, type and page values,
            // plus the product's CB number and the client IP.
            Utils.LogInfo log = new Utils.LogInfo();
            log.Module = "BookScore";
            log.LogType = "4";
            log.TwoModule = "EN";
            log.PageUrl = "MProductDetailEN";
            log.CBNumber = Utils.Utils.GetString(CBNumber);
            log.IP = Request.UserHostAddress;
            Utils.MLog.AddLog(log, "");
            #endregion

            return View(viewName, dicResult);
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductCatalog()
        {
            // Only root-level catalog entries are loaded, and the view reads them from
            // ViewBag.Roots rather than from a model.
            IList<ChemialCatalogViewModel> Roots = _chemialCatalogService.GetChemicalCatalogRootEN();
            ViewBag.Roots = Roots;

            return View();
        }
    }
}
