/*
 * Builds the supplier list page for one chemical id and fills ViewBag for the view. It first
 * gathers per-area product counts, totals them and picks the area whose English name equals the
 * requested area. It then loads product details, one page of free products for that area, related
 * and latest products, and catalog nodes. The page count comes from the chosen area's count, or
 * from the total when no area matched. Finally a ShowHtmlState flag is set from the visitor's IP
 * type, the product's forbid status and the login state.
 */
using System;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.Service.Messages;
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    public partial class SupplierController : BaseController
    {
        /// <summary>
        /// 供应商详情网页请求
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult SupplierList(string id, string area, int page = 0)
        {
            //标识当前页面类型
            var pageType = "SupplierList";
            //初始化页码
            var pageIndex = 0;
            //初始化厂商页码
            if (page == 0)
                pageIndex = 1;
            else
                pageIndex = page;
            //每页显示的记录数
            int pageSize = 5;
            //初始化区域编码
            var areaId = area == null ? "0" : area;
            //获取当前页面所需的各个地区的产品数目
            IList<AreaProductViewModel> areaProduct = _chemicalService.GetAreaFreeProductCount(new ChemicalIdRequestToService(id));
            //放入当前页面所有产品的记录数
            int recordCount = 0;
            //初始化当前地区的记录数
            int currentPageRecordCount = 0;
            //初始化当前地区的中文名称
            var areaCName = "";
            // When the service returns null, both counts stay 0, areaCName stays empty and
            // ViewBag.AreaProduct is null.
            if (areaProduct != null)
            {
                foreach (var product in areaProduct)
                {
                    recordCount = recordCount + product.PCount;
                    // Only an exact match on the English name replaces areaId with the province
                    // id. Otherwise areaId keeps the raw area text.
                    if (product.PEName == area)
                    {
                        areaId = product.ProvId;
                        currentPageRecordCount = product.PCount;
                        areaCName = product.PCName;
                    }
                }
                // The "all" entry is inserted after the loop so its own count is not added into
                // recordCount. Its ProvId "0" matches the default areaId.
                areaProduct.Insert(0, new AreaProductViewModel()
                {
                    PCName = "全部",
                    ProvId = "0",
                    PCount = recordCount
                });
            }
            //初始化区域PID
            int aPId = -1;
            // TryParse writes 0 to aPId on failure, so an unmatched non-numeric area queries with
            // id "0", the same id as the "all" entry.
            int.TryParse(areaId, out aPId);
            ViewBag.AreaProduct = areaProduct;
            //获取指定CBNumber的产品详情
            var standardProduct = _chemicalService
               .GetGetProductInfoAndDescripton(new ChemicalIdRequestToService(id), "");
            ViewBag.StandardProduct = standardProduct;
            //获取产品包装介绍
            var freeProduct = _chemicalService.GetFreeProduct(new ChemicalIdRequestToService(id), pageIndex, pageSize, aPId.ToString());
            ViewBag.FreeProducts = freeProduct;
            //获取相关产品介绍
            var relatedProduct = _chemicalService.GetRelatedProduct(new ChemicalIdRequestToService(id));
            ViewBag.RelatedProduct = relatedProduct;
            //获取最新释放产品
            var latestreleaseProduct = _chemicalService.GetSupplierLatestrelease(new ChemicalIdRequestToService(id));
            ViewBag.LatestreleaseProduct = latestreleaseProduct;
            //加载名称
            var categorys = _chemialCatalogService
              .GetChemicalCatalogCN(new ChemicalIdRequestToService(standardProduct.CbNumber), "");
            ViewBag.Nodes = categorys;
            //绑定分页控件
            if (freeProduct != null)
            {
                // Double keeps the division from truncating. For example, with no matched area and
                // 12 records in total, Math.Ceiling(12 / 5.0) gives 3 pages.
                double pageCountD = currentPageRecordCount == 0 ? recordCount : currentPageRecordCount;
                ViewBag.PageCount = Math.Ceiling(pageCountD / pageSize);
                ViewBag.PageSize = pageSize;
                ViewBag.Page = pageIndex;
                ViewBag.Area = area == null ? "" : area;
                // Reads the first element, so this needs a non-empty list and not just a non-null
                // one.
                ViewBag.RecordCount = freeProduct[0].RecordCount;
                ViewBag.AreaCName = areaCName;
            }
            else
            {
                ViewBag.PageCount = 0;
            }
            ViewBag.ShowHtmlState = 0;
            // Index 0 of this result is used as the product count and index 1 as the forbid flag.
            // The same call is made twice.
            ViewBag.productNum = _chemicalService.GetGovermentforbidProductNum(standardProduct.CbNumber)[0];
            ViewBag.CompanyAuthenticationID = "";
            ViewBag.ISGovermentforbidProduct = _chemicalService.GetGovermentforbidProductNum(standardProduct.CbNumber)[1];
            //标识当前用户是否已登录
            ViewBag.userNameStr = "false";
            if (!string.IsNullOrEmpty(UserName))
                ViewBag.userNameStr = "true";
            //发送的IP地址
            var ipType = _chemicalService.GetIPType(Request.UserHostAddress);
            //如果是黑名单游客，那么最后一条产品记录必须登录才能查看
            if (ipType == "A")
            {
                var productNum = 0;
                // A count that is not numeric is reset to "0" so the int.Parse calls below cannot
                // throw on it.
                if (!int.TryParse(ViewBag.productNum, out productNum))
                {
                    ViewBag.productNum = "0";
                }
                // A count of 0 cannot meet the checks for a count above 0, so state 3 never
                // combines with states 1 or 2.
                if (int.Parse(ViewBag.productNum) == 0 && ViewBag.ISGovermentforbidProduct == "1")
                    ViewBag.ShowHtmlState = 3;
                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "false")
                {
                    ViewBag.ShowHtmlState = 1;
                }
                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "true")
                {
                    ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);
                    // State 2 is set only for a logged-in visitor whose authentication id parses
                    // to 0. A value that is not numeric makes int.Parse throw here.
                    if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                    {
                        ViewBag.ShowHtmlState = 2;
                    }
                }
            }
            // Renders the view named by pageType rather than the default view for the action.
            return View(pageType);
        }
    }
}
