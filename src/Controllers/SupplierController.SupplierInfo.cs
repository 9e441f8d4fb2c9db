/*
 * Serves a supplier's booth page and its paged product list. The GET action loads company and
 * inspection data from the chemical service by supplier id and hands them to the view; any failure
 * is logged and the fallback view is shown. A separate POST action returns one page of that
 * supplier's products as JSON.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.EnterPrise.Repository;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Member.Repository;
using Com.ZenmeTro.Service.Services;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Utils.StringHelper;
namespace Com.ZenmeTro.M.WebStore.Controllers {
    /// <summary>
    /// Description: 供应商(展台)页面
    /// </summary>
    public partial class SupplierController : BaseController {
        /// <summary>
        /// 供应商(展台)页面
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult SupplierInfo ( string id , string area ,int page=0 ) {
            try {
                const string view = "SupplierInfo";
                // Each lookup wraps the same id in its own request object.
                ViewBag.CompanyInfo = _chemicalService.GetCompanyInformation( new ChemicalIdRequestToService( id ) );
                ViewBag.EnterprisePhysica = _chemicalService.GetEnterprisePhysicalExaminationModel( new ChemicalIdRequestToService( id ) );
                ViewBag.SupplyNumber = id;
                return View( view );
            } catch (Exception exception) {
                // Only the exception message is logged, under the "supplierinfo" folder, so the
                // stack trace is lost.
                LogHelper.WriteLogForFolder("supplierinfo", "展台页面报错", exception.Message.ToString());
                return View("NotSupportGobalization");
            }
        }

        [HttpPost]
        public JsonResult GetFreeProduct(string supplynumber, int pageindex, int pagesize)
        {
            // The paging arguments go to the service as given, and its result becomes the JSON
            // response body.
            return Json(_chemicalService.GetFreeProductBySupplyNumber(supplynumber, pageindex, pagesize));
        }
       
    }
}
