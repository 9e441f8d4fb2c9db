/*
 * Serves the mobile store's direct-sales product pages: a guide page, a product list with search,
 * filters, sorting and coupon flags, and three static 3A pages. The list action reads the filter
 * and sort fields from the form or query string, searches by catalogue number or keyword, sorts
 * the facet values, and then either renders a view or returns JSON for POST requests. A search
 * that cannot resolve to exactly one catalogue number sends the visitor back to the guide. Each
 * guide and list visit is logged, and the search term with its hit count is logged once per
 * search, on the first page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Service.Member;
using System.Data;
using System.Text.RegularExpressions;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Product.Model;
using Com.ZenmeTro.AopAdo;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Product.Repository;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Member.Repository;
using Com.ZenmeTro.EnterPrise.Repository;
using Com.ZenmeTro.EnterPrise;
using Newtonsoft.Json;


namespace Com.ZenmeTro.M.WebStore.Areas.Ajax.Controllers
{
    /// <summary>
    /// 商城控制器
    /// </summary>
    public class MerchantController : WechatController
    {
        /// <summary>
        /// Coupon service from the constructor; only the product list action uses it, to look up
        /// the user's coupons and the brands and packages they cannot apply to.
        /// </summary>
        private readonly IMarketingCouponService _marketingCouponService;

        public MerchantController(IMarketingCouponService marketingCouponService)
        {
            _marketingCouponService = marketingCouponService;
        }

        /// <summary>
        /// 直销产品导购
        /// </summary>
        /// <returns></returns>
        public ActionResult DirectSalesProductGuide(string cbsid = "",int BrandId = 0)
        {
            // A request with neither a supplier id nor a brand goes to the guide page outside this
            // area.
            if (string.IsNullOrEmpty(cbsid) && BrandId == 0)
                return Redirect("/DirectSalesProductGuide.aspx");
            string cshtmlName = "DirectSalesProductGuide";
            // Only two supplier and brand pairs are served here: an empty cbsid with BrandId 2
            // gets the YF view, and cbsid "30623" with BrandId 46 gets the default view. Any other
            // pair is redirected, so a new pair needs its own branch here and in
            // DirectSalesProductList.
            if (cbsid == "" && BrandId == 2)
            {
                ViewBag.ViewName = "YF";
                cshtmlName = "DirectSalesProductGuide_YF";
            }
            else if (cbsid == "30623" && BrandId == 46)
            {
                cshtmlName = "DirectSalesProductGuide";
            }
            else
            {
                return Redirect("/DirectSalesProductGuide.aspx");
            }
            ViewBag.CBSID = cbsid;
            ViewBag.BrandId = BrandId;
            // The logged page URL carries the supplier and brand. For example, an empty cbsid with
            // BrandId 2 logs "Merchant/DirectSalesProductGuide.aspx?cid=&bid=2", and the user name
            // is empty when there is no userName cookie.
            SaveNewCustVisitInfo(Request.UserHostAddress, Request.Cookies["userName"] == null ? "" : Request.Cookies["userName"].Value, "Merchant/DirectSalesProductGuide.aspx?cid=" + cbsid + "&bid=" + BrandId.ToString(), "", "", "");
            return View(cshtmlName);
        }



        /// <summary>
        /// 直销产品list
        /// </summary>
        /// <param name="cbn">CAS</param>
        /// <param name="kwd">KEY词</param>
        /// <param name="page">页码</param>
        /// <returns></returns>
        public ActionResult DirectSalesProductList(string cbn, string kwd,  int page = 1)
        {
            // At least one of catalogue number or keyword is required; whitespace-only values
            // count as missing.
            if (string.IsNullOrWhiteSpace(cbn) && string.IsNullOrWhiteSpace(kwd))
            {
                return Redirect("/ProductIndex.aspx");
            }
            DirectSalesProductSearch productSearchs = new DirectSalesProductSearch();
            // PadLeft(5,'0') left-pads the count to five digits, so 42 becomes "00042".
            string totalContractMerchant = productSearchs.TotalContractMerchant().ToString().PadLeft(5,'0');
            // Page numbers below 1 are raised to 1 so the pager and the SQL paging never see zero
            // or negative pages.
            if (page < 1)
            {
                page = 1;
            }
            /**一页的默认条数*/

            int pageSize = 8;
            PagerSetting pager = new PagerSetting(page, pageSize);

            string cbnumber = cbn;
            string keyWord = kwd;
            List<Condition> conditaions = new List<Condition>();
            // These request keys are excluded from filter conditions by getDirectConditions.
            // Because "sp" is listed here, it is always read as a sort field and never as a
            // filter.
            List<string> searchCond = new List<string>(6) {"cbn", "kwd", "cid","page", "sp", "sd","bid" };
            string cbsid = Request["cid"] == null ? "" : Request["cid"];
            string brandid = Request["bid"] == null ? "" : Request["bid"];
            int brand = 0;
            // A missing or non-numeric bid leaves brand at 0.
            int.TryParse(brandid, out brand);
            string Title = "";
            string SortName = "";
            bool SortDesc = false;
            bool existsParameter = true;
            DataTable Properties = null;
            DataTable SafetyInformation = null;
            int DomesticSupplierCount = 0;
            // Filter conditions and sort settings are read from the form on POST and from the
            // query string otherwise. The method fills conditaions and returns the "key=value"
            // strings later used in the visit log.
            List<string> filters = getDirectConditions(conditaions, Request.HttpMethod.ToLower() == "post", searchCond, ref SortName,
                    ref SortDesc);
            // Applies the same supplier and brand check as the guide, with supplier and brand
            // taken from the cid and bid request keys.
            if (string.IsNullOrEmpty(cbsid) && brand == 0)
                return Redirect("/DirectSalesProductGuide.aspx");
            string cshtmlName = "DirectSalesProductList";
            if (cbsid == "" && brand == 2)
            {
                cshtmlName = "DirectSalesProductList_YF";
            }
            else if (cbsid == "30623" && brand == 46)
            {
                cshtmlName = "DirectSalesProductList";
            }
            else
            {
                return Redirect("/DirectSalesProductGuide.aspx");
            }
            ProductSearchResultView searchResult = null;
            // Fills Title, the property tables, the search result, existsParameter and the
            // supplier count. It returns true when the keyword matched no catalogue number or more
            // than one.
            bool isJump = SearchDirectProduct(pager, keyWord, productSearchs, cbnumber, conditaions, SortName,
                        SortDesc, filters, cbsid, ref Title, ref Properties, ref SafetyInformation, ref searchResult,
                        ref existsParameter, out DomesticSupplierCount,brand);
            if (isJump)
            {
                // The redirect back to the guide keeps the same supplier and brand.
                return Redirect("/Ajax/Merchant/DirectSalesProductGuide?cbsid=" + cbsid + "&brandid=" + brand);
            }

            // KeyValue1 holds the catalogue number or, without one, the keyword. KeyValue2 holds
            // the page, and KeyValue3 holds the filters joined by commas, for example "a=x|y,b=z".
            SaveNewCustVisitInfo(Request.UserHostAddress, Request.Cookies["userName"] == null ? "" : Request.Cookies["userName"].Value, "Merchant/DirectSalesProductList.aspx?cid=" + cbsid + "&bid=" + brand.ToString(), string.IsNullOrEmpty(cbnumber) ? keyWord : cbnumber, page.ToString(), filters.Count == 0 ? "" : string.Join(",", filters));

            // searchResult stays null when neither a valid catalogue number nor a keyword was given,
            // or when the search found nothing; that counts as no products.
            pager.SetPages(searchResult == null ? 0 : searchResult.TotalProduct);

            // Logged only on the first page, so paging through one search records the term and its
            // hit count once. With an empty cbsid and brand 2 the source tag is
            // "MDirectSalesProductList__2".
            if (page <= 1)
            {
                GetSearchKeyValue(Request.UserHostAddress, string.IsNullOrEmpty(cbnumber) ? keyWord : cbnumber,
                    searchResult == null ? 0 : searchResult.TotalProduct, "MDirectSalesProductList_" + cbsid + "_" + brand);
            }

            IList<Com.ZenmeTro.Service.ViewModels.MarketingCouponViewModel> viewList = null;
            List<NoUseCoupon> NoUseCouponBrandIdList = null;
            List<NoUseCoupon> NoUseCouponPackageIdList = null;

            // Coupon data is loaded only when products were found; otherwise all three lists stay
            // null and the JSON reports HaveCoupon false.
            if (searchResult != null && searchResult.TotalProduct > 0)
            {
                viewList = _marketingCouponService.GetMarketingCoupons(UserName);
                //品牌不可用优惠券
                NoUseCouponBrandIdList = _marketingCouponService.GetNoUseCouponBrandId(UserName);
                //产品不可用优惠券
                NoUseCouponPackageIdList = _marketingCouponService.GetNoUseCouponBrandProductPackageId();
            }

            // POST is the client's in-page request for more results or a refilter: it gets JSON
            // with the results, pager and a per-product coupon flag instead of the HTML view.
            if (Request.HttpMethod.ToLower() == "post")
            {
                System.Collections.Generic.Dictionary<string,bool> CouponData = new System.Collections.Generic.Dictionary<string,bool>();
                if (searchResult != null)
                searchResult.Products.All(o => {
                    // Brand.Id is a string, so the brand ids from the coupon list are converted to
                    // strings for the comparison.
                    var BrandNoCoupons = NoUseCouponBrandIdList.Find(p => p.BrandId.ToString() == o.Brand.Id);//品牌不可用
                    var ProductNoCoupons = NoUseCouponPackageIdList.Find(p => p.BrandProductPackageId == o.BrandProductPackageID);//这个产品不可用
                    if (BrandNoCoupons == null && ProductNoCoupons == null) {
                        // The key is the brand id and package id joined with no separator; brand
                        // "12" with package 345 gives "12345". Dictionary.Add throws if two
                        // products on one page produce the same key.
                        CouponData.Add(o.Brand.Id + o.BrandProductPackageID.ToString(),true);
                    }
                    else {
                        CouponData.Add(o.Brand.Id + o.BrandProductPackageID.ToString(), false);
                    }

                    return true;
                });

                return Content(JsonConvert.SerializeObject(new { Title = Title, ProductData = searchResult, PagerSetting = pager, ExistsParameter = existsParameter, CBnumber = cbnumber, KeyWord = keyWord, UserName = UserName, SortName = SortName, SortDesc = SortDesc, HaveCoupon = viewList != null && viewList.Count > 0, CouponData = CouponData }));
            }  
            
            // The GET path hands everything to the Razor view through ViewBag, and the search
            // result becomes the model; the model is null when nothing was searched or found.
            ViewBag.Title = Title;
            ViewBag.UserName = UserName;
            ViewBag.Pager = pager;
            ViewBag.cbn = cbnumber;
            ViewBag.KeyWord = keyWord;
            ViewBag.existsParameter = existsParameter;
            ViewBag.Properties = Properties;
            ViewBag.SafetyInformation = SafetyInformation;
            ViewBag.SortName = SortName;
            ViewBag.SortDesc = SortDesc;
            ViewBag.CouponList = viewList;
            ViewBag.NoUseCouponBrandIdList = NoUseCouponBrandIdList;
            ViewBag.NoUseCouponPackageIdList = NoUseCouponPackageIdList;
            ViewBag.CBSID = cbsid;
            ViewBag.BrandId = brand;
            ViewBag.DomesticSupplierCount = DomesticSupplierCount;
            return View(cshtmlName, searchResult);
        }

        /// <summary>
        /// 搜索产品
        /// </summary>
        /// <param name="pager">分页属性</param>
        /// <param name="keyWord">关键词</param>
        /// <param name="productSearchs">属性信息服务</param>
        /// <param name="cbnumber">cbnumber</param>
        /// <param name="conditaions">搜索条件</param>
        /// <param name="SortName">排序字段</param>
        /// <param name="SortDesc">升序或者降序</param>
        /// <param name="searchCond">页面前段的search里面的属性</param>
        /// <returns>是否跳转</returns>
        private bool SearchDirectProduct(PagerSetting pager, string keyWord, DirectSalesProductSearch productSearchs,
            string cbnumber, List<Condition> conditaions, string SortName, bool SortDesc, List<string> searchCond, string cbsid,
            ref string Title, ref DataTable Properties, ref DataTable SafetyInformation,ref ProductSearchResultView productView, ref bool existsParameter, 
            out int DomesticSupplierCount, int BrandId = 0)
        {
            bool isJump = false;
            DomesticSupplierCount = 0;
            // Only text of the form CB followed by digits counts as a catalogue number, in any
            // letter case. "cb123" qualifies, while "CB12a" falls through to the keyword branch.
            if (!string.IsNullOrEmpty(cbnumber) && Regex.IsMatch(cbnumber, "^CB[0-9]+$", RegexOptions.IgnoreCase))
            {
                // With no filters the plain search runs; with any filter the second search gets
                // the conditions as well. Both receive the page, page size and brand.
                if (conditaions.Count == 0)
                {
                    productView = productSearchs.SearchFromSql(cbnumber, cbsid, SortName, SortDesc, UserName,
                        pager.Page, pager.PageSize,BrandId);
                }
                else
                {
                    productView = productSearchs.SencondSearchFromSql(cbnumber, cbsid, conditaions, SortName, SortDesc,
                        UserName, pager.Page, pager.PageSize, BrandId);
                }
                if (productView != null && productView.StandardProduct != null)
                {
                    // The title joins the Chinese and English names with no separator; without a
                    // standard product the catalogue number itself is the title.
                    Title = productView.StandardProduct.ChineseName + productView.StandardProduct.EnglishName;
                }
                else
                {
                    Title = cbnumber;
                }
                // Property tables and the domestic supplier count are loaded for the catalogue
                // number even when the search returned nothing.
                GetProductPropertyByCBNumber(cbnumber, ref Properties, ref SafetyInformation);

                DomesticSupplierCount = productSearchs.GetDomesticSupplierCount(cbnumber);
            }
            else
            {
                if (!string.IsNullOrEmpty(keyWord))
                {
                    // The keyword is HTML-encoded before the lookup, so keyword lookup sees
                    // escaped text: "a&b" is looked up as "a&amp;b".
                    string[] cbnumberS = productSearchs.SearchCbNumberByKeyword(HttpUtility.HtmlEncode(keyWord));
                    // More than one match is ambiguous and ends in a redirect to the guide.
                    // Exactly one match is searched like a typed catalogue number, and no match
                    // also redirects.
                    if (cbnumberS.Length > 1)
                    {
                        isJump = true;
                    }
                    else if (cbnumberS.Length == 1)
                    {
                        if (conditaions.Count == 0)
                        {
                            productView = productSearchs.SearchFromSql(cbnumberS[0], cbsid, SortName, SortDesc, UserName,
                            pager.Page, pager.PageSize,BrandId);
                        }
                        else
                        {
                            productView = productSearchs.SencondSearchFromSql(cbnumberS[0], cbsid, conditaions, SortName, SortDesc,
                                UserName, pager.Page, pager.PageSize,BrandId);
                        }
                        if (productView != null && productView.StandardProduct != null)
                        {
                            if (productView.StandardProduct != null)
                            {
                                Title = productView.StandardProduct.ChineseName + productView.StandardProduct.EnglishName;
                            }
                        }
                        else
                        {
                            // The fallback title uses the HTML-encoded keyword, so it is already
                            // escaped when shown.
                            Title = HttpUtility.HtmlEncode(keyWord);
                        }
                    }
                    else
                    {
                        isJump = true;
                        Title = HttpUtility.HtmlEncode(keyWord);
                    }
                    // Whenever there is at least one match, property data and the supplier count
                    // come from the first match. This also happens on the ambiguous case, even
                    // though the caller then redirects.
                    if (cbnumberS.Length > 0)
                    {
                        GetProductPropertyByCBNumber(cbnumberS[0], ref Properties, ref SafetyInformation);
                        DomesticSupplierCount = productSearchs.GetDomesticSupplierCount(cbnumberS[0]);
                    }
                }
                else
                {
                    // With neither a usable catalogue number nor a keyword, no search runs:
                    // productView stays null and the views are told no parameter was given.
                    existsParameter = false;
                    Title = "产品查询";
                }
            }

            // Facet values are sorted only when the search returned products.
            if (productView != null && productView.TotalProduct > 0)
            {
                if (productView != null && productView.Conditions != null && productView.Conditions.Count > 0)
                {
                    foreach (Com.ZenmeTro.Product.Model.Condition item in productView.Conditions)
                    {
                        // Package sizes get their own comparer; every other facet uses
                        // ConditionItem's default ordering.
                        if ("包装".Equals(item.Name))
                        {
                            // The cast needs Items to really be a List of ConditionItem; another
                            // collection type would throw InvalidCastException.
                            List<Com.ZenmeTro.Product.Model.ConditionItem> list = (List<Com.ZenmeTro.Product.Model.ConditionItem>)item.Items;
                            list.Sort(new Com.ZenmeTro.Product.Model.PackAgeComparer());
                        }
                        else
                        {
                            List<Com.ZenmeTro.Product.Model.ConditionItem> list = (List<Com.ZenmeTro.Product.Model.ConditionItem>)item.Items;
                            list.Sort();
                        }
                    }
                }
            }


            return isJump;
        }


        /// <summary>
        /// 获得搜索条件
        /// </summary>
        /// <param name="conditaions">搜索条件</param>
        /// <param name="post">是否为post请求</param>
        /// <param name="noexits">不存在属性</param>
        /// <param name="SortName">排序字段</param>
        /// <param name="SortDesc">降序true:升序false</param>
        /// <returns></returns>
        private List<string> getDirectConditions(List<Condition> conditaions, bool post, List<string> noexits, ref string SortName, ref bool SortDesc)
        {
            // Only these keys can become filter conditions, and only when they are not also in
            // noexits.
            List<string> filterKeys = new List<string>() { "st", "sp", "ec", "hp", "hg", "lg","dg", "s", "a", "b", "c", "d" };
            List<string> filters = new List<string>();
            if (post)
            {
                foreach (string key in Request.Form.AllKeys)
                {
                    if (!noexits.Contains(key) && filterKeys.Contains(key))
                    {
                        // A value with '|' becomes one condition holding several items: "a=x|y"
                        // yields condition "a" with items "x" and "y", and the returned filter
                        // string is "a=x|y".
                        filters.Add(key + "=" + Request.Form[key]);
                        string[] values = Request.Form[key].Split('|');
                        Condition con = new Condition(key, null, new List<ConditionItem>());
                        foreach (string s in values)
                        {
                            con.Items.Add(new ConditionItem(s, null));
                        }
                        conditaions.Add(con);
                    }
                    else if (key.ToLower() == "sp" || key.ToLower() == "sd")
                    {
                        // The last "sp" or "sd" key read sets the sort field. For example,
                        // "sd=true" sets SortName "sd" and SortDesc true, while a value that is
                        // not a boolean sets SortDesc false.
                        SortName = key.ToLower();
                        bool.TryParse(Request.Form[key], out SortDesc);
                    }
                }
            }
            else
            {
                // The query string branch mirrors the form branch, so GET links and POST requests
                // share the same filter and sort rules.
                foreach (string key in Request.QueryString.AllKeys)
                {
                    if (!noexits.Contains(key) && filterKeys.Contains(key))
                    {
                        filters.Add(key + "=" + Request.QueryString[key]);
                        string[] values = Request.QueryString[key].Split('|');
                        Condition con = new Condition(key, null, new List<ConditionItem>());
                        foreach (string s in values)
                        {
                            con.Items.Add(new ConditionItem(s, null));
                        }
                        conditaions.Add(con);
                    }
                    else if (key.ToLower() == "sp" || key.ToLower() == "sd")
                    {
                        SortName = key.ToLower();
                        bool.TryParse(Request.QueryString[key], out SortDesc);
                    }
                }
            }
            return filters;
        }
        

        /// <summary>
        /// 获得产品属性
        /// </summary>
        /// <param name="cbnumber">cbnumber</param>
        /// <param name="Properties">物化性质</param>
        /// <param name="SafetyInformation">安全信息</param>
        private void GetProductPropertyByCBNumber(string cbnumber, ref DataTable Properties, ref DataTable SafetyInformation)
        {
            // Runs two lookups on the same catalogue number, with "B" for properties and "C" for
            // safety data, and keeps only the first table of each result set.
            ProductSearch productSearchs = new ProductSearch();
            //基本物化性质
            Properties = productSearchs.GetProductPropertyByCBNumber(cbnumber, "B").Tables[0];
            //安全信息
            SafetyInformation = productSearchs.GetProductPropertyByCBNumber(cbnumber, "C").Tables[0];
        }

        /// <summary>
        /// 访客记录
        /// </summary>
        /// <param name="IP"></param>
        /// <param name="UserName"></param>
        /// <param name="PageInfo"></param>
        /// <param name="KeyValue1"></param>
        /// <param name="KeyValue2"></param>
        /// <param name="KeyValue3"></param>
        public void SaveNewCustVisitInfo(string IP, string UserName, string PageInfo, string KeyValue1, string KeyValue2, string KeyValue3)
        {
            // Null key values are stored as empty strings, so log rows never carry nulls in these
            // fields.
            KeyValue1 = KeyValue1 == null ? "" : KeyValue1;
            KeyValue2 = KeyValue2 == null ? "" : KeyValue2;
            KeyValue3 = KeyValue3 == null ? "" : KeyValue3;
            LogInfo logInfo = new LogInfo();
            logInfo.IP = IP;
            // Every visit from this controller is tagged with the same module name and log type
            // "0".
            logInfo.Module = "M手机站";
            logInfo.LogType = "0";
            logInfo.UserName = UserName;
            logInfo.PageUrl = PageInfo;
            logInfo.KeyValue1 = KeyValue1;
            logInfo.KeyValue2 = KeyValue2;
            logInfo.KeyValue3 = KeyValue3;
            MLog.AddLog(logInfo, "");
        }


        /// <summary>
        /// 记录关键字与搜索结果数量
        /// </summary>
        /// <param name="KeyValue"></param>
        /// <param name="RntCount"></param>
        public void GetSearchKeyValue(string IP, string KeyValue, long RntCount, string SearchSource = "MProuctListCN")
        {
            // Search logs carry no user name; the source tag in PageUrl tells apart which list and
            // which supplier and brand the search came from.
            LogInfo logInfo = new LogInfo();
            logInfo.IP = IP;
            logInfo.LogType = "0";
            logInfo.UserName = "";
            logInfo.Module = "SearchKeyValue";
            logInfo.SearchValue = KeyValue;
            // The hit count is stored as a string through the shared utility.
            logInfo.SearchCount = Utils.Utils.GetString(RntCount);
            logInfo.PageUrl = SearchSource;
            MLog.AddLog(logInfo, "");
        }

        /// <summary>
        /// 3A介绍
        /// </summary>
        /// <returns></returns>
        public ActionResult About3A(string cid, int bid)
        {
            // The 3A pages only pass the supplier, brand and current user to their views. bid is a
            // non-nullable int, so a request without it cannot bind this action's parameter.
            ViewBag.CBSID = cid;
            ViewBag.BrandId = bid;
            ViewBag.UserName = UserName;
            return View();
        }

        /// <summary>
        /// Same pattern as About3A: supplier, brand and user go to a view that has no model.
        /// </summary>
        public ActionResult Materials3A(string cid, int bid)
        {
            ViewBag.CBSID = cid;
            ViewBag.BrandId = bid;
            ViewBag.UserName = UserName;
            return View();
        }

        /// <summary>
        /// Same pattern again; cid may be null, and the view receives it as given.
        /// </summary>
        public ActionResult Chem3A(string cid, int bid)
        {
            ViewBag.CBSID = cid;
            ViewBag.BrandId = bid;
            ViewBag.UserName = UserName;
            return View();
        }

        
    }
}
