/*
 * Serves a supplier listing for one product in two forms: Index renders a full view, and
 * ProductList_Supplier_EN returns the same listing as an HTML fragment plus page metadata in JSON.
 * Both actions first check the caller's IP through SupplierProduct. They then parse the page
 * number, split the keyword into a name and a type, resolve it through a lookup table, turn the
 * remaining request fields into filter conditions, and pick one of several search calls by what
 * the keyword resolved to. Product rows in the result are refreshed in one batch call to
 * ProductSearchEN, filter items are sorted, and titles, meta text and a breadcrumb are built.
 * Per-request values such as page, country, cbnumber and the breadcrumb live in controller fields
 * that each step writes and later steps read, so the order of steps inside an action matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.Supplier.Management;
using Com.ZenmeTro.Supplier.Management.SupplierProduct;
using Com.ZenmeTro.M.Model.SupplierProduct;
using Com.ZenmeTro.Product.Model;
using Com.ZenmeTro.Product.Repository;
using Com.ZenmeTro.M.WebStore.App_Start;


namespace Com.ZenmeTro.M.WebStore.Controllers
{
    /// <summary>
    /// MVC controller whose fields carry values between the steps of one action; the default
    /// controller factory creates a new controller per request, so every request starts from the
    /// field initializers.
    /// </summary>
    public class ManufacturersController : Controller
    {
        /// <summary>
        /// 产品导航条     第一页默认没有
        /// </summary>
        public string ProductNavigation = "<a target=\"_blank\" href=\"/ProductCatalog_EN.htm\">Product Catalog</a> &gt;";

        /// <summary>
        /// 当前页码
        /// </summary>
        protected int page = 1;

        /// <summary>
        /// 构成搜索参数个数大于 0
        /// </summary>
        protected bool existsParameter = true;
        /// <summary>
        /// 非右侧的属性
        /// </summary>
        public DataTable Properties = null;

        #region 安全信息
        public DataTable SafetyInformation = null;
        #endregion

        /// <summary>
        /// 默认数量
        /// </summary>
        public int CountNumValue = 3;

        /// <summary>
        /// 访问IP地址
        /// </summary>
        public string IP = string.Empty;

        /// <summary>
        /// Last non-empty value of the "a" filter, with hyphens turned into spaces; when set, the
        /// supplier titles and meta keywords name it.
        /// </summary>
        public string country = "";
        /// <summary>
        /// CB number taken from the keyword lookup row; it stays empty when the lookup is skipped
        /// or finds no row, and the search then falls back to the keyword itself.
        /// </summary>
        public string cbnumber = "";

        /// <summary>
        /// 搜索的物质
        /// </summary>
        public string FirstEmpty = "";
        /// <summary>
        /// 搜索物质的名称
        /// </summary>
        public string OriginalProdEName = "";

        /// <summary>
        /// Set from the standard product's CB number only when the search returns at least one
        /// product row and carries a standard product.
        /// </summary>
        protected string cbNumberOfProduct;

        /// <summary>
        /// Related-product data for the view, loaded only when the result carries a standard
        /// product with a non-empty CB number; otherwise it stays null.
        /// </summary>
        public DataSet relateProductsDs;

        //厂商
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]

        public ActionResult Index(string kwd)
        {
            // Name of the view rendered at the end, used both when the IP check passes and when it
            // fails.
            string url = "ProductList_Supplier_EN";
            // Holds the keyword exactly as received, before the underscore split and the lookup
            // below may rewrite kwd.
            ViewBag.KeyWord = kwd;
            IP = Request.UserHostAddress;
            ProductSearchResultView productView;

            // One SupplierProduct instance serves the IP check, the keyword lookup, the search
            // calls and the property queries of this request.
            SupplierProduct supplierProduct = new SupplierProduct();
            // Callers that fail the IP check skip the lookup, the search and the access log, and
            // get an empty result view with IsShowLeft set.
            if (supplierProduct.VerifyIP(Request.UserHostAddress))
            {
                // Raised from its default of 3 only for callers that pass the IP check.
                CountNumValue = 100;
                // 参数验证
                // 1. Page 验证
                string pageStr = Request.QueryString["page"];
                // Reset first so that a missing or non-numeric page value means the first page.
                page = 1;
                // The pattern admits only ASCII digits, so no sign or letter reaches int.Parse;
                // values like "abc" or "-2" leave page at 1.
                if (!string.IsNullOrEmpty(pageStr) && Regex.IsMatch(pageStr, "^[0-9]+$", RegexOptions.IgnoreCase))
                {
                    page = int.Parse(pageStr);
                    // Digits alone can still give zero, as with "0" or "00", which is clamped to 1
                    // here.
                    if (page < 1)
                    {
                        page = 1;
                    }
                }

                // 2. 每页展现记录数
                int pageSize = 10;

                // The keyword may carry a type after an underscore: "benzene_2" gives kwd
                // "benzene" and type "2". A null or empty keyword leaves type empty, which skips
                // the lookup.
                string keywordTemp = kwd == null ? "" : kwd.Trim();
                string type = "";
                if (!string.IsNullOrEmpty(keywordTemp) && keywordTemp.Split('_').Length > 1)
                {
                    type = keywordTemp.Split('_')[1];
                    kwd = keywordTemp.Split('_')[0];
                }
                // A keyword with no underscore defaults to type "1", so the lookup below still
                // runs for it.
                if (!string.IsNullOrEmpty(keywordTemp) && keywordTemp.Split('_').Length == 1)
                {
                    type = "1";
                    kwd = keywordTemp;
                }
                // FirstEmpty starts as the stripped keyword and is replaced by the stored English
                // name if the lookup finds a row.
                FirstEmpty = kwd;
                string isLucene = "";
                // Type "0" or an empty type skips the lookup, leaving isLucene, cbnumber and
                // OriginalProdEName empty.
                if (type != "0" && type != "")
                {
                    // Tells the lookup what the keyword looks like: 1 when it contains a digit,
                    // hyphen, two digits, hyphen, digit run anywhere (the pattern is unanchored,
                    // so "50-00-0" and "1234-56-7" both match), 2 when the whole keyword is CB
                    // followed by digits in any case such as "cb1234", and 0 otherwise.
                    int queryKeyWordType = 0;
                    if (!String.IsNullOrEmpty(kwd) &&
                       Regex.IsMatch(kwd, "\\d-\\d{2}-\\d{1}", RegexOptions.IgnoreCase))
                    {
                        queryKeyWordType = 1;
                    }
                    else if (!String.IsNullOrEmpty(kwd) &&
                        Regex.IsMatch(kwd, "^CB[0-9]+$", RegexOptions.IgnoreCase))
                    {
                        queryKeyWordType = 2;
                    }
                    // The lookup is keyed on the stripped keyword, its numeric type and the shape
                    // code chosen above.
                    DataSet ds = supplierProduct.GetProductSearchSupplierURLDetail(kwd, int.Parse(type), queryKeyWordType);
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        // Only the first row is read. Its IsLucene flag picks the search branch
                        // below, its CBNumber feeds the SQL branch, and ProductEnName replaces kwd
                        // for every later step.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            isLucene = ds.Tables[0].Rows[0]["IsLucene"].ToString();
                            cbnumber = ds.Tables[0].Rows[0]["CBNumber"].ToString();
                            kwd = ds.Tables[0].Rows[0]["ProductEnName"].ToString();
                            OriginalProdEName = ds.Tables[0].Rows[0]["OriginalProdEName"].ToString();
                            FirstEmpty = kwd;
                        }

                    }
                }
                // 2.生成查询条件
                // 过滤列表
                List<Condition> conditions = new List<Condition>();
                // 不处理列表
                List<string> noConditionList = new List<string>(3) { "kwd", "page" };
                // Every query-string key except kwd, page, left and empty keys becomes one filter
                // condition whose items are the hyphen-separated parts of its value.
                foreach (string key in Request.QueryString.AllKeys)
                {
                    if (!noConditionList.Contains(key) && key != "left" && !string.IsNullOrEmpty(key))
                    {
                        string[] arrItem;
                        // For key "a" all hyphens become spaces before the split, so the value
                        // stays one item: "United-States" yields the single item "United States"
                        // rather than two.
                        if (key == "a")
                        {
                            arrItem = Request.QueryString[key].Replace("-", " ").Split('-');
                        }
                        else
                        {
                            // Other keys split on hyphens, so "10g-25g" gives the items "10g" and
                            // "25g".
                            arrItem = Request.QueryString[key].Split('-');
                        }
                        Condition condition = new Condition(key, null, new List<ConditionItem>());
                        foreach (string item in arrItem)
                        {
                            // Blank parts, such as those from "x--y" or a trailing hyphen, are
                            // dropped rather than added as empty items.
                            if (!string.IsNullOrEmpty(item.Replace("-", " ").Trim()))
                            {
                                // This action passes null as the second ConditionItem argument;
                                // the POST action passes the raw part there instead.
                                condition.Items.Add(new ConditionItem(item.Replace("-", " ").Trim(), null));
                                if (key == "a")
                                {
                                    // With several "a" items the last would win; after the hyphen
                                    // replacement above there is only one.
                                    country = item.Replace("-", " ").Trim();
                                }
                            }

                        }
                        // A key whose value has no usable part adds no condition, so
                        // conditions.Count below counts only filters that carry items.
                        if (condition.Items.Count > 0)
                        {
                            conditions.Add(condition);
                        }
                    }
                }

                // Branch order: the lookup's IsLucene flag first, then a CB number from the
                // lookup, then a keyword that is itself a CB number, then a keyword resolved to CB
                // numbers, and finally an empty result when there is no keyword.
                if (isLucene == "1")
                {
                    // Each branch calls the plain search when there are no filters and the Sencond
                    // variant, which also takes the conditions, when there are.
                    if (conditions.Count == 0)
                    {
                        productView = supplierProduct.SearchFromLucenc(kwd, cbnumber, true, page, pageSize);
                    }
                    else
                    {
                        bool isregex = true; //2-5位字母 and  1-6位数字
                        productView = supplierProduct.SencondSearchFromLucenc(kwd, cbnumber, conditions, isregex, true, page, pageSize);
                    }
                    // Here the breadcrumb ends with the looked-up name as plain text, without the
                    // category links that GetNavigate would add.
                    ProductNavigation += kwd;
                }
                else
                {
                    // Case is ignored, so a lookup value like "cb123" also takes this branch.
                    if (!string.IsNullOrEmpty(cbnumber) && Regex.IsMatch(cbnumber, "^CB[0-9]+$", RegexOptions.IgnoreCase))
                    {
                        if (conditions.Count == 0)
                        {
                            productView = supplierProduct.SearchFromSql(cbnumber, page, pageSize);
                        }
                        else
                        {
                            productView = supplierProduct.SencondSearchFromSql(cbnumber, conditions, page, pageSize);
                        }
                        // A standard product lets the breadcrumb gain its category path and lets
                        // the title fall back to its English name when the lookup gave none; the
                        // supplier-title block further down overwrites this title whenever that
                        // English name is non-empty.
                        if (productView != null && productView.StandardProduct != null)
                        {
                            if (string.IsNullOrEmpty(OriginalProdEName))
                            {
                                OriginalProdEName = productView.StandardProduct.EnglishName;
                            }
                            ProductNavigation += GetNavigate(cbnumber, productView.StandardProduct.EnglishName);
                            // Example: OriginalProdEName "Benzene" on page 3 gives "Benzene - Page
                            // 3 --- Chemical Information Search"; on page 1 the page part is left
                            // out.
                            if (page > 1)
                            {
                                ViewBag.Title = OriginalProdEName + " - Page " + page + " --- Chemical Information Search";
                            }
                            else
                            {
                                ViewBag.Title = OriginalProdEName + " --- Chemical Information Search";
                            }
                        }
                        else
                        {
                            // Without a standard product the title is just the looked-up name,
                            // which is empty when the lookup found no row.
                            ViewBag.Title = OriginalProdEName;
                        }
                    }
                    else if (!string.IsNullOrEmpty(kwd) && Regex.IsMatch(kwd, "^CB[0-9]+$", RegexOptions.IgnoreCase))
                    {
                        // Same steps as the previous branch, keyed on the keyword itself because
                        // no CB number came from the lookup.
                        if (conditions.Count == 0)
                        {
                            productView = supplierProduct.SearchFromSql(kwd, page, pageSize);
                        }
                        else
                        {
                            productView = supplierProduct.SencondSearchFromSql(kwd, conditions, page, pageSize);
                        }
                        if (productView != null && productView.StandardProduct != null)
                        {
                            if (string.IsNullOrEmpty(OriginalProdEName))
                            {
                                OriginalProdEName = productView.StandardProduct.EnglishName;
                            }
                            ProductNavigation += GetNavigate(kwd, productView.StandardProduct.EnglishName);
                            if (page > 1)
                            {
                                ViewBag.Title = OriginalProdEName + " - Page " + page + " --- Chemical Information Search";
                            }
                            else
                            {
                                ViewBag.Title = OriginalProdEName + " --- Chemical Information Search";
                            }
                        }
                        else
                        {
                            ViewBag.Title = OriginalProdEName;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(kwd))
                        {
                            // The keyword is URL-decoded before it is resolved to CB numbers, so
                            // "acetic%20acid" is looked up as "acetic acid".
                            string[] strCbnumberList = supplierProduct.SearchCbNumberByKeyword(HttpUtility.UrlDecode(kwd));
                            // Several matches search by the whole list, and the breadcrumb uses
                            // the first CB number together with the standard product's name.
                            if (strCbnumberList.Length > 1)
                            {
                                if (conditions.Count == 0)
                                {
                                    productView = supplierProduct.SearchFromSqlByCBNumbers(strCbnumberList, page, pageSize);
                                }
                                else
                                {
                                    productView = supplierProduct.SencondSearchFromSqlByCBNumbers(strCbnumberList, conditions, page, pageSize);
                                }
                                if (productView != null && productView.StandardProduct != null)
                                {
                                    ProductNavigation += GetNavigate(strCbnumberList[0], productView.StandardProduct.EnglishName);
                                }
                            }
                            else if (strCbnumberList.Length == 1)
                            {
                                // A single match searches exactly like a keyword that is itself a
                                // CB number, but sets no title here.
                                if (conditions.Count == 0)
                                {
                                    productView = supplierProduct.SearchFromSql(strCbnumberList[0], page, pageSize);
                                }
                                else
                                {
                                    productView = supplierProduct.SencondSearchFromSql(strCbnumberList[0], conditions, page, pageSize);
                                }
                                if (productView != null && productView.StandardProduct != null)
                                {
                                    ProductNavigation += GetNavigate(strCbnumberList[0], productView.StandardProduct.EnglishName);
                                }
                            }
                            else
                            {
                                // No CB match: search by the HTML-encoded keyword with an empty CB
                                // number and false as a flag argument; the Sencond call below
                                // passes its flag arguments in a different order from the IsLucene
                                // branch.
                                if (conditions.Count == 0)
                                {
                                    productView = supplierProduct.SearchFromLucenc(HttpUtility.HtmlEncode(kwd), "", false, page, pageSize);
                                }
                                else
                                {
                                    bool isregex = true; //2-5位字母 and  1-6位数字
                                    productView = supplierProduct.SencondSearchFromLucenc(HttpUtility.HtmlEncode(kwd), "", conditions, false, isregex, page, pageSize);
                                }
                                // The breadcrumb gets the encoded keyword, so "a<b" appears as
                                // "a&lt;b".
                                ProductNavigation += HttpUtility.HtmlEncode(kwd);
                            }
                        }
                        else
                        {
                            // No keyword at all: an empty result with IsShowLeft on and
                            // existsParameter false, and no search call is made.
                            productView = new ProductSearchResultView();
                            productView.IsShowLeft = true;
                            existsParameter = false;
                        }
                    }
                }
                // 4.获取商品信息
                if (productView != null && productView.TotalProduct > 0)
                {
                    // Product rows from the search are enriched in place: their ids are sent in
                    // one batch call and matching rows are copied over field by field.
                    int pCount = productView.Products.Count;
                    if (pCount > 0)
                    {
                        if (productView.StandardProduct != null)
                        {
                            cbNumberOfProduct = productView.StandardProduct.CbNumber;
                        }
                        int[] productIds = new int[pCount];
                        for (int pnum = 0; pnum < pCount; pnum++)
                        {
                            // The ids are later joined with "|", so ids 12, 7 and 40 become
                            // "12|7|40" for the batch call.
                            productIds[pnum] = productView.Products[pnum].Id;
                        }
                        //设置其他信息
                        IList<ProductView> hasMoreInfopro = new ProductSearchEN("en").GetProductsAndSuppliersById(string.Join<int>("|", productIds));
                        // For each listed product the batch result is scanned for the same Id; a
                        // product with no match keeps the values the search gave it. With pageSize
                        // 10 this is at most ten scans of the batch.
                        for (int proNum = 0; proNum < pCount; proNum++)
                        {
                            ProductView oldP = productView.Products[proNum];
                            // tempNum caches the batch count once, before the scan starts.
                            for (int tempNum = hasMoreInfopro.Count, i = 0; i < tempNum; i++)
                            {
                                ProductView newTempP = hasMoreInfopro[i];
                                if (newTempP.Id == oldP.Id)
                                {
                                    oldP.EnterpriseExhibitionBoothID = newTempP.EnterpriseExhibitionBoothID;
                                    oldP.EnterpriseExhibitionBoothName = newTempP.EnterpriseExhibitionBoothName;
                                    oldP.Brand = newTempP.Brand;
                                    oldP.CBNumber = newTempP.CBNumber;
                                    oldP.CBSID = newTempP.CBSID;
                                    oldP.GMPId = newTempP.GMPId;
                                    oldP.ChinsesName = newTempP.ChinsesName;
                                    oldP.Content = newTempP.Content;
                                    oldP.EnglishName = newTempP.EnglishName;
                                    oldP.GlodProduct = newTempP.GlodProduct;
                                    oldP.IsGMP = newTempP.IsGMP;
                                    oldP.IsGold = newTempP.IsGold;
                                    oldP.IsShowProductDetail = newTempP.IsShowProductDetail;
                                    oldP.IsShowProductImg = newTempP.IsShowProductImg;
                                    oldP.PackAges = newTempP.PackAges;
                                    oldP.ProductId = newTempP.ProductId;
                                    oldP.ProductImg = newTempP.ProductImg;
                                    oldP.RedirectUrl = newTempP.RedirectUrl;
                                    oldP.SpotGoods = newTempP.SpotGoods;
                                    oldP.StockDate = newTempP.StockDate;
                                    oldP.Stocks = newTempP.Stocks;
                                    oldP.Supplier = newTempP.Supplier;
                                    oldP.Title = newTempP.Title;
                                    oldP.TopProduct = newTempP.TopProduct;
                                    oldP.Update = newTempP.Update;
                                    oldP.Cas = newTempP.Cas;
                                    oldP.Preferred = newTempP.Preferred;
                                    oldP.IsGoodProduct = newTempP.IsGoodProduct;
                                    oldP.BrandPromotion = newTempP.BrandPromotion;
                                    oldP.ProductThroughTrain = newTempP.ProductThroughTrain;
                                    oldP.EsOfflineDateOfSpotThroughTrain = newTempP.EsOfflineDateOfSpotThroughTrain;
                                    oldP.SpotThroughTrainDays = newTempP.SpotThroughTrainDays;
                                    oldP.IsCurrentStock = newTempP.IsCurrentStock;
                                    oldP.StockReadType = newTempP.StockReadType;
                                    oldP.LargeGoods = newTempP.LargeGoods;
                                    oldP.Country = newTempP.Country;
                                    // Stops at the first match, so a duplicated Id in the batch is
                                    // copied only once, from its first occurrence.
                                    break;
                                }
                            }
                        }
                    }

                    // Filter options returned with the result are ordered before display: the
                    // "Package" condition with PackAgeComparer, every other condition by
                    // ConditionItem's default ordering.
                    if (productView != null && productView.Conditions != null && productView.Conditions.Count > 0)
                    {
                        foreach (Condition c in productView.Conditions)
                        {
                            if ("Package".Equals(c.Name))
                            {
                                // The cast needs Items to be a List<ConditionItem> at run time,
                                // and Sort reorders the result's own list in place, so the view
                                // sees the sorted order.
                                List<ConditionItem> items = (List<ConditionItem>)c.Items;
                                items.Sort(new PackAgeComparer());
                            }
                            else
                            {
                                List<ConditionItem> items = (List<ConditionItem>)c.Items;
                                // List.Sort without a comparer relies on ConditionItem's
                                // IComparable implementation and throws InvalidOperationException
                                // when the items are not comparable.
                                items.Sort();
                            }
                        }
                    }

                }

                // 增加左侧属性和安全信息
                if (productView.StandardProduct != null && !String.IsNullOrEmpty(productView.StandardProduct.CbNumber))
                {
                    // Related products are loaded for any result with a standard CB number, even
                    // when its product list is empty.
                    relateProductsDs = supplierProduct.RelateProducts(productView.StandardProduct.CbNumber);
                }
                // When the standard product has an English name, the titles set earlier are
                // replaced by supplier-listing titles, and meta description and keywords are set.
                if (productView.StandardProduct != null && !String.IsNullOrEmpty(productView.StandardProduct.EnglishName))
                {
                    // The looked-up name takes priority; the standard product's name fills in only
                    // when the lookup gave none.
                    if (string.IsNullOrEmpty(OriginalProdEName))
                    {
                        OriginalProdEName = productView.StandardProduct.EnglishName;
                    }
                    #region 如果有国籍参数的话，在TITLE上加国籍参数
                    // A country filter adds "in <country>" to the title and the country to the
                    // meta keywords; "Benzene" with country "India" on page 2 gives "Benzene
                    // manufacturers and suppliers in India - Page 2 - " followed by the site
                    // suffix.
                    if (!string.IsNullOrEmpty(country))
                    {
                        if (page > 1)
                        {
                            ViewBag.Title = OriginalProdEName + " manufacturers and suppliers in " + country + " - Page " + page + " - zenmetro";
                        }
                        else
                        {
                            ViewBag.Title = OriginalProdEName + " manufacturers and suppliers in " + country + " - zenmetro";

                        }
                        // The description counts TotalProduct, the hit count across all pages, and
                        // uses the standard product's name rather than OriginalProdEName.
                        ViewBag.MetaDescription = "Find here " + productView.TotalProduct + " suppliers & manufacturers of " + productView.StandardProduct.EnglishName + " from China, India etc.  Get the suppliers' contacts information.";
                        ViewBag.MetaKeywords = productView.StandardProduct.EnglishName + ",suppliers,manufacturers,exporters,traders,producers,price," + country;
                    }
                    #endregion
                    else
                    {
                        // Same titles without the country part, and the meta keywords end at
                        // "price".
                        if (page > 1)
                        {
                            ViewBag.Title = OriginalProdEName + " manufacturers and suppliers - Page " + page + " - zenmetro";
                        }
                        else
                        {
                            ViewBag.Title = OriginalProdEName + " manufacturers and suppliers - zenmetro";
                        }
                        ViewBag.MetaDescription = "Find here " + productView.TotalProduct + " suppliers & manufacturers of " + productView.StandardProduct.EnglishName + " from China, India etc.  Get the suppliers' contacts information.";
                        ViewBag.MetaKeywords = productView.StandardProduct.EnglishName + ",suppliers,manufacturers,exporters,traders,producers,price";
                    }
                }

                //记录手机端数据访问
                Com.ZenmeTro.Utils.LogInfo logInfo = new LogInfo();
                // Each request that passes the IP check writes one access record; only this GET
                // action logs, the POST action does not.
                logInfo.Module = "BookScore";
                logInfo.LogType = "4";
                logInfo.TwoModule = "EN";
                logInfo.PageUrl = "MManufacturersEN";
                // cbnumber is the lookup's value, so it is empty when the keyword went straight to
                // the search.
                logInfo.CBNumber = Utils.Utils.GetString(cbnumber);
                logInfo.IP = Request.UserHostAddress;
                Utils.MLog.AddLog(logInfo, "");
            }
            else
            {
                // Callers failing the IP check get an empty result; the property block below
                // queries only when a standard product with a CB number is present.
                productView = new ProductSearchResultView();
                productView.IsShowLeft = true;
                existsParameter = false;
            }

            // Empty tables are set first so the view always receives a DataTable, even when no
            // query runs or a query returns no table.
            ViewBag.Properties = new DataTable();
            ViewBag.SafetyInformation = new DataTable();
            if (productView != null && productView.StandardProduct != null && !string.IsNullOrEmpty(productView.StandardProduct.CbNumber))
            {
                // Property rows are fetched twice with the codes "B" and "C"; the first table goes
                // to ViewBag.Properties and the second to ViewBag.SafetyInformation.
                DataSet newDataSet = supplierProduct.GetProductPropertyByCBNumber(productView.StandardProduct.CbNumber, "B");
                if (newDataSet != null && newDataSet.Tables != null && newDataSet.Tables.Count > 0)
                {
                    ViewBag.Properties = newDataSet.Tables[0];
                }
                DataSet newDataSet2 = supplierProduct.GetProductPropertyByCBNumber(productView.StandardProduct.CbNumber, "C");
                if (newDataSet2 != null && newDataSet2.Tables != null && newDataSet2.Tables.Count > 0)
                {
                    ViewBag.SafetyInformation = newDataSet2.Tables[0];
                }
            }

            // Renders the named view with the result as model; ViewBag carries the title, meta
            // text, keyword and property tables.
            return View(url, productView);
        }
        /// <summary>
        /// 产品搜索首页 - 产品列表 - 底部上一页 下一页，页数
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        //通过AJAX  获取产品列表
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductList_Supplier_EN()
        {
            // Same pipeline as Index, driven by posted fields and ending in a JSON response rather
            // than a view.
            IP = Request.UserHostAddress;
            ProductSearchResultView productView;

            SupplierProduct supplierProduct = new SupplierProduct();
            // The keyword and page come through Utils.Utils.GetRequest, where Index reads kwd as
            // an action parameter and page from the query string.
            string keyword = Utils.Utils.GetRequest(Request, "kwd");
            if (supplierProduct.VerifyIP(Request.UserHostAddress))
            {
                // Raised from its default of 3 only for callers that pass the IP check, as in
                // Index.
                CountNumValue = 100;
                // 参数验证
                // 1. Page 验证
                string pageStr = Utils.Utils.GetRequest(Request, "page");
                page = 1;
                // Same digit-only check and clamp to 1 as in Index, so "0" becomes page 1.
                if (!string.IsNullOrEmpty(pageStr) && Regex.IsMatch(pageStr, "^[0-9]+$", RegexOptions.IgnoreCase))
                {
                    page = int.Parse(pageStr);
                    if (page < 1)
                    {
                        page = 1;
                    }
                }

                // 2. 每页展现记录数
                int pageSize = 10;

                // Same underscore split: "benzene_2" gives keyword "benzene" and type "2", and a
                // keyword without an underscore gets type "1".
                string keywordTemp = keyword == null ? "" : keyword.Trim();
                string type = "";
                if (!string.IsNullOrEmpty(keywordTemp) && keywordTemp.Split('_').Length > 1)
                {
                    type = keywordTemp.Split('_')[1];
                    keyword = keywordTemp.Split('_')[0];
                }
                if (!string.IsNullOrEmpty(keywordTemp) && keywordTemp.Split('_').Length == 1)
                {
                    type = "1";
                    keyword = keywordTemp;
                }
                FirstEmpty = keyword;
                string isLucene = "";
                // Lookup step identical to Index, with the same shape codes 1 and 2.
                if (type != "0" && type != "")
                {
                    int queryKeyWordType = 0;
                    if (!String.IsNullOrEmpty(keyword) &&
                       Regex.IsMatch(keyword, "\\d-\\d{2}-\\d{1}", RegexOptions.IgnoreCase))
                    {
                        queryKeyWordType = 1;
                    }
                    else if (!String.IsNullOrEmpty(keyword) &&
                        Regex.IsMatch(keyword, "^CB[0-9]+$", RegexOptions.IgnoreCase))
                    {
                        queryKeyWordType = 2;
                    }
                    DataSet ds = supplierProduct.GetProductSearchSupplierURLDetail(keyword, int.Parse(type), queryKeyWordType);
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // The first lookup row sets isLucene, cbnumber and OriginalProdEName
                            // and replaces keyword with the stored English name.
                            isLucene = ds.Tables[0].Rows[0]["IsLucene"].ToString();
                            cbnumber = ds.Tables[0].Rows[0]["CBNumber"].ToString();
                            keyword = ds.Tables[0].Rows[0]["ProductEnName"].ToString();
                            OriginalProdEName = ds.Tables[0].Rows[0]["OriginalProdEName"].ToString();
                            FirstEmpty = keyword;
                        }

                    }
                }
                // 2.生成查询条件
                // 过滤列表
                List<Condition> conditions = new List<Condition>();
                // 不处理列表
                List<string> noConditionList = new List<string>(3) { "kwd", "page" };
                // Filter keys come from the posted form, but values are read through Request[key],
                // which checks the query string before the form, so a query-string value with the
                // same name takes precedence.
                foreach (string key in Request.Form.AllKeys)
                {
                    if (!noConditionList.Contains(key) && key != "left" && !string.IsNullOrEmpty(key))
                    {
                        string[] arrItem;
                        if (key == "a")
                        {
                            // As in Index, hyphens in the "a" value become spaces, so it stays one
                            // item.
                            arrItem = Request[key].Replace("-", " ").Split('-');
                        }
                        else
                        {
                            arrItem = Request[key].Split('-');
                        }
                        Condition condition = new Condition(key, null, new List<ConditionItem>());
                        foreach (string item in arrItem)
                        {
                            if (!string.IsNullOrEmpty(item.Replace("-", " ").Trim()))
                            {
                                // Unlike Index, the raw part is kept as the second ConditionItem
                                // argument.
                                condition.Items.Add(new ConditionItem(item.Replace("-", " ").Trim(), item));
                                if (key == "a")
                                {
                                    // The country shown in titles comes from this item, with
                                    // hyphens as spaces.
                                    country = item.Replace("-", " ").Trim();
                                }
                            }

                        }
                        if (condition.Items.Count > 0)
                        {
                            conditions.Add(condition);
                        }
                    }
                }
                // Search dispatch mirrors Index branch for branch, with the same flag arguments
                // and the same breadcrumb rules.
                if (isLucene == "1")
                {
                    if (conditions.Count == 0)
                    {
                        productView = supplierProduct.SearchFromLucenc(keyword, cbnumber, true, page, pageSize);
                    }
                    else
                    {
                        bool isregex = true; //2-5位字母 and  1-6位数字
                        productView = supplierProduct.SencondSearchFromLucenc(keyword, cbnumber, conditions, isregex, true, page, pageSize);
                    }
                    ProductNavigation += keyword;
                }
                else
                {
                    if (!string.IsNullOrEmpty(cbnumber) && Regex.IsMatch(cbnumber, "^CB[0-9]+$", RegexOptions.IgnoreCase))
                    {
                        if (conditions.Count == 0)
                        {
                            productView = supplierProduct.SearchFromSql(cbnumber, page, pageSize);
                        }
                        else
                        {
                            productView = supplierProduct.SencondSearchFromSql(cbnumber, conditions, page, pageSize);
                        }
                        if (productView != null && productView.StandardProduct != null)
                        {
                            if (string.IsNullOrEmpty(OriginalProdEName))
                            {
                                OriginalProdEName = productView.StandardProduct.EnglishName;
                            }
                            // Breadcrumb gains the category path for the looked-up CB number.
                            ProductNavigation += GetNavigate(cbnumber, productView.StandardProduct.EnglishName);
                            if (page > 1)
                            {
                                ViewBag.Title = OriginalProdEName + " - Page " + page + " --- Chemical Information Search";
                            }
                            else
                            {
                                ViewBag.Title = OriginalProdEName + " --- Chemical Information Search";
                            }
                        }
                        else
                        {
                            ViewBag.Title = OriginalProdEName;
                        }
                    }
                    else if (!string.IsNullOrEmpty(keyword) && Regex.IsMatch(keyword, "^CB[0-9]+$", RegexOptions.IgnoreCase))
                    {
                        if (conditions.Count == 0)
                        {
                            productView = supplierProduct.SearchFromSql(keyword, page, pageSize);
                        }
                        else
                        {
                            productView = supplierProduct.SencondSearchFromSql(keyword, conditions, page, pageSize);
                        }
                        if (productView != null && productView.StandardProduct != null)
                        {
                            if (string.IsNullOrEmpty(OriginalProdEName))
                            {
                                OriginalProdEName = productView.StandardProduct.EnglishName;
                            }
                            ProductNavigation += GetNavigate(keyword, productView.StandardProduct.EnglishName);
                            if (page > 1)
                            {
                                ViewBag.Title = OriginalProdEName + " - Page " + page + " --- Chemical Information Search";
                            }
                            else
                            {
                                ViewBag.Title = OriginalProdEName + " --- Chemical Information Search";
                            }
                        }
                        else
                        {
                            ViewBag.Title = OriginalProdEName;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(keyword))
                        {
                            // URL-decoded before resolving CB numbers, as in Index.
                            string[] strCbnumberList = supplierProduct.SearchCbNumberByKeyword(HttpUtility.UrlDecode(keyword));
                            if (strCbnumberList.Length > 1)
                            {
                                if (conditions.Count == 0)
                                {
                                    productView = supplierProduct.SearchFromSqlByCBNumbers(strCbnumberList, page, pageSize);
                                }
                                else
                                {
                                    productView = supplierProduct.SencondSearchFromSqlByCBNumbers(strCbnumberList, conditions, page, pageSize);
                                }
                                if (productView != null && productView.StandardProduct != null)
                                {
                                    ProductNavigation += GetNavigate(strCbnumberList[0], productView.StandardProduct.EnglishName);
                                }
                            }
                            else if (strCbnumberList.Length == 1)
                            {
                                if (conditions.Count == 0)
                                {
                                    productView = supplierProduct.SearchFromSql(strCbnumberList[0], page, pageSize);
                                }
                                else
                                {
                                    productView = supplierProduct.SencondSearchFromSql(strCbnumberList[0], conditions, page, pageSize);
                                }
                                if (productView != null && productView.StandardProduct != null)
                                {
                                    ProductNavigation += GetNavigate(strCbnumberList[0], productView.StandardProduct.EnglishName);
                                }
                            }
                            else
                            {
                                // No CB match: keyword search on the HTML-encoded keyword with an
                                // empty CB number.
                                if (conditions.Count == 0)
                                {
                                    productView = supplierProduct.SearchFromLucenc(HttpUtility.HtmlEncode(keyword), "", false, page, pageSize);
                                }
                                else
                                {
                                    bool isregex = true; //2-5位字母 and  1-6位数字
                                    productView = supplierProduct.SencondSearchFromLucenc(HttpUtility.HtmlEncode(keyword), "", conditions, false, isregex, page, pageSize);
                                }
                                ProductNavigation += HttpUtility.HtmlEncode(keyword);
                            }
                        }
                        else
                        {
                            // No keyword: empty result, IsShowLeft on, existsParameter false.
                            productView = new ProductSearchResultView();
                            productView.IsShowLeft = true;
                            existsParameter = false;
                        }
                    }
                }
                // 4.获取商品信息
                if (productView != null && productView.TotalProduct > 0)
                {
                    // Enrichment by one batch call and the filter sorting below repeat Index
                    // exactly.
                    int pCount = productView.Products.Count;
                    if (pCount > 0)
                    {
                        if (productView.StandardProduct != null)
                        {
                            cbNumberOfProduct = productView.StandardProduct.CbNumber;
                        }
                        int[] productIds = new int[pCount];
                        for (int pnum = 0; pnum < pCount; pnum++)
                        {
                            productIds[pnum] = productView.Products[pnum].Id;
                        }
                        //设置其他信息
                        IList<ProductView> hasMoreInfopro = new ProductSearchEN("en").GetProductsAndSuppliersById(string.Join<int>("|", productIds));
                        for (int proNum = 0; proNum < pCount; proNum++)
                        {
                            ProductView oldP = productView.Products[proNum];
                            // Linear scan of the batch for the same Id; the first match is copied
                            // and the scan stops.
                            for (int tempNum = hasMoreInfopro.Count, i = 0; i < tempNum; i++)
                            {
                                ProductView newTempP = hasMoreInfopro[i];
                                if (newTempP.Id == oldP.Id)
                                {
                                    oldP.EnterpriseExhibitionBoothID = newTempP.EnterpriseExhibitionBoothID;
                                    oldP.EnterpriseExhibitionBoothName = newTempP.EnterpriseExhibitionBoothName;
                                    oldP.Brand = newTempP.Brand;
                                    oldP.CBNumber = newTempP.CBNumber;
                                    oldP.CBSID = newTempP.CBSID;
                                    oldP.GMPId = newTempP.GMPId;
                                    oldP.ChinsesName = newTempP.ChinsesName;
                                    oldP.Content = newTempP.Content;
                                    oldP.EnglishName = newTempP.EnglishName;
                                    oldP.GlodProduct = newTempP.GlodProduct;
                                    oldP.IsGMP = newTempP.IsGMP;
                                    oldP.IsGold = newTempP.IsGold;
                                    oldP.IsShowProductDetail = newTempP.IsShowProductDetail;
                                    oldP.IsShowProductImg = newTempP.IsShowProductImg;
                                    oldP.PackAges = newTempP.PackAges;
                                    oldP.ProductId = newTempP.ProductId;
                                    oldP.ProductImg = newTempP.ProductImg;
                                    oldP.RedirectUrl = newTempP.RedirectUrl;
                                    oldP.SpotGoods = newTempP.SpotGoods;
                                    oldP.StockDate = newTempP.StockDate;
                                    oldP.Stocks = newTempP.Stocks;
                                    oldP.Supplier = newTempP.Supplier;
                                    oldP.Title = newTempP.Title;
                                    oldP.TopProduct = newTempP.TopProduct;
                                    oldP.Update = newTempP.Update;
                                    oldP.Cas = newTempP.Cas;
                                    oldP.Preferred = newTempP.Preferred;
                                    oldP.IsGoodProduct = newTempP.IsGoodProduct;
                                    oldP.BrandPromotion = newTempP.BrandPromotion;
                                    oldP.ProductThroughTrain = newTempP.ProductThroughTrain;
                                    oldP.EsOfflineDateOfSpotThroughTrain = newTempP.EsOfflineDateOfSpotThroughTrain;
                                    oldP.SpotThroughTrainDays = newTempP.SpotThroughTrainDays;
                                    oldP.IsCurrentStock = newTempP.IsCurrentStock;
                                    oldP.StockReadType = newTempP.StockReadType;
                                    oldP.LargeGoods = newTempP.LargeGoods;
                                    oldP.Country = newTempP.Country;
                                    break;
                                }
                            }
                        }
                    }

                    // Package items use PackAgeComparer; other conditions use ConditionItem's
                    // default ordering.
                    if (productView != null && productView.Conditions != null && productView.Conditions.Count > 0)
                    {
                        foreach (Condition c in productView.Conditions)
                        {
                            if ("Package".Equals(c.Name))
                            {
                                List<ConditionItem> items = (List<ConditionItem>)c.Items;
                                items.Sort(new PackAgeComparer());
                            }
                            else
                            {
                                List<ConditionItem> items = (List<ConditionItem>)c.Items;
                                items.Sort();
                            }
                        }
                    }

                }

                // 增加左侧属性和安全信息
                if (productView.StandardProduct != null && !String.IsNullOrEmpty(productView.StandardProduct.CbNumber))
                {
                    // Related products load whenever the standard product has a CB number.
                    relateProductsDs = supplierProduct.RelateProducts(productView.StandardProduct.CbNumber);
                }
                // Supplier-listing titles and meta text replace the earlier titles when the
                // standard product has an English name.
                if (productView.StandardProduct != null && !String.IsNullOrEmpty(productView.StandardProduct.EnglishName))
                {
                    if (string.IsNullOrEmpty(OriginalProdEName))
                    {
                        OriginalProdEName = productView.StandardProduct.EnglishName;
                    }
                    #region 如果有国籍参数的话，在TITLE上加国籍参数
                    if (!string.IsNullOrEmpty(country))
                    {
                        if (page > 1)
                        {
                            ViewBag.Title = OriginalProdEName + " manufacturers and suppliers in " + country + " - Page " + page + " - zenmetro";
                        }
                        else
                        {
                            ViewBag.Title = OriginalProdEName + " manufacturers and suppliers in " + country + " - zenmetro";

                        }
                        // Description counts all hits across pages and uses the standard product's
                        // name.
                        ViewBag.MetaDescription = "Find here " + productView.TotalProduct + " suppliers & manufacturers of " + productView.StandardProduct.EnglishName + " from China, India etc.  Get the suppliers' contacts information.";
                        ViewBag.MetaKeywords = productView.StandardProduct.EnglishName + ",suppliers,manufacturers,exporters,traders,producers,price," + country;
                    }
                    #endregion
                    else
                    {
                        if (page > 1)
                        {
                            ViewBag.Title = OriginalProdEName + " manufacturers and suppliers - Page " + page + " - zenmetro";
                        }
                        else
                        {
                            ViewBag.Title = OriginalProdEName + " manufacturers and suppliers - zenmetro";
                        }
                        ViewBag.MetaDescription = "Find here " + productView.TotalProduct + " suppliers & manufacturers of " + productView.StandardProduct.EnglishName + " from China, India etc.  Get the suppliers' contacts information.";
                        ViewBag.MetaKeywords = productView.StandardProduct.EnglishName + ",suppliers,manufacturers,exporters,traders,producers,price";
                    }
                }
            }
            else
            {
                // Callers failing the IP check get an empty result whose fragment is built from
                // its product list.
                productView = new ProductSearchResultView();
                productView.IsShowLeft = true;
                existsParameter = false;
            }
            // 5.返回模版
            string html = GetManufacturersHtml(productView);
            // page goes back as a string and reflects the clamped value, so a posted "0" returns
            // "1".
            string pageJson = page.ToString();
            // The last three members take their names from the ViewBag properties, so the JSON
            // keys are html, page, MetaKeywords, MetaDescription and Title; entries never set in
            // ViewBag serialize as null.
            return Json(new { html = html, page = pageJson, ViewBag.MetaKeywords, ViewBag.MetaDescription, ViewBag.Title });
        }

        /// <summary>
        /// Builds the breadcrumb tail for one CB number: one link per category row in ascending
        /// PClassID order, each followed by "&gt;", then a link to the product's page labelled
        /// productName. Rows (3, "Solvents") and (1, "Organics") give the Organics link, "&gt;",
        /// the Solvents link, "&gt;", then the product link.
        /// </summary>
        private string GetNavigate(string cbnumber, string productName)
        {
            StringBuilder stringBuilder = new StringBuilder();
            SupplierProduct supplierProduct = new SupplierProduct();
            DataTable result = supplierProduct.GetStandProductNavigate(cbnumber);
            DataView dv = result.DefaultView;
            // Sorting is applied through the table's DefaultView, which leaves the returned
            // table's own row order untouched.
            dv.Sort = "PClassID Asc";
            // ToTable copies the view's rows in sorted order into a new table, so the loop below
            // reads them in PClassID order.
            DataTable newd = dv.ToTable();
            for (int i = 0, sum = newd.Rows.Count; i < sum; i++)
            {
                DataRow dr = newd.Rows[i];
                // "PclassID" differs in case from the sort column; DataTable column lookup falls
                // back to a case-insensitive match when no two columns differ only by case.
                stringBuilder.AppendFormat("<a href='/ProductCatalog_EN/{0}.htm'>{1}</a>>", dr["PclassID"].ToString(), dr["ClassTitle"].ToString());
            }
            // The final link embeds the CB number in the path, so CB1234 gives
            // /ProductChemicalPropertiesCB1234_EN.htm.
            stringBuilder.AppendFormat("<a href='/ProductChemicalProperties{0}_EN.htm'>{1}</a>", cbnumber, productName);
            return stringBuilder.ToString();
        }
        /// <summary>
        /// 产品搜索首页 - 产品列表HTML信息
        /// </summary>
        /// <param name="productView"></param>
        /// <returns></returns>
        public string GetManufacturersHtml(ProductSearchResultView productView)
        {
            // Renders one card per product row in list order; an empty Products list gives an
            // empty string.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (ProductView product in productView.Products)
            {
                // Each card opens with the outer item div and closes with the matching div at the
                // end of the loop body.
                stringBuilder.AppendLine("\t<div class=\"pro-info-iteam pad-btm-line\">\t");

                stringBuilder.AppendLine("\t\t");
                stringBuilder.AppendLine("\t            <div class=\"Pro-tit-info\">\t");
                stringBuilder.AppendLine("\t\t");
                // The gold icon depends on the supplier's IsGold flag, not on the product's own
                // IsGold.
                if (product.Supplier.IsGold)
                {
                    stringBuilder.AppendLine("\t                    <i class=\"GoldSupplier icon-img fl\" title=\"GoldSupplier\"></i>\t");
                }
                stringBuilder.AppendLine("\t\t");
                // Supplier and product text is HTML-encoded before insertion, so "A&B Co" renders
                // as "A&amp;B Co".
                stringBuilder.AppendLine("\t                <b class=\"fl Ellipsis company-n\">" + HttpUtility.HtmlEncode(product.Supplier.SupplierName) + "</b>\t");

                stringBuilder.AppendLine("\t\t");
                // The certification icon appears only when the supplier has both IsPhysical and
                // IsAuthentication set.
                if (product.Supplier.IsPhysical && product.Supplier.IsAuthentication)
                {
                    stringBuilder.AppendLine("\t                    <i class=\"SecurityPro icon-img\" title=\"EnterpriseCertification\"></i>\t");
                }

                stringBuilder.AppendLine("\t\t");
                // Each value of the inquiry URL is URL-encoded separately, so a name containing
                // "&" or spaces keeps the query string intact; CBSID is sent under the name merge.
                stringBuilder.AppendLine("\t                <input class=\"org-btn fr\" type=\"button\" value=\"Inquiry\" onclick=\"LoadUrl('/PurchaseHelper/Purchase/AddInquiryEn?cas=" + HttpUtility.UrlEncode(product.Cas) + "&productName=" + HttpUtility.UrlEncode(product.EnglishName) + "&cbnumber=" + HttpUtility.UrlEncode(product.CBNumber) + "&merge=" + HttpUtility.UrlEncode(product.CBSID) + "')\">\t");
                stringBuilder.AppendLine("\t            </div>\t");
                stringBuilder.AppendLine("\t\t");
                stringBuilder.AppendLine("\t            <div class=\"Pro-info\">\t");
                // Only rows whose ChemBookProductOfSourceType is 6 get an image linking to their
                // detail page by ProductId; other rows show the image inside an anchor with no
                // href.
                if (product.ChemBookProductOfSourceType == 6)
                {
                    // An empty supplier logo falls back to the default image path; otherwise the
                    // logo path is appended to the image host.
                    stringBuilder.AppendLine("\t               <div class=\"Pro-img\"><a href=\"/ProductDetail_EN_" + HttpUtility.HtmlAttributeEncode(Convert.ToString(product.ProductId)) + ".htm\"> <img src=\"" + HttpUtility.HtmlAttributeEncode(Utils.Utils.GetString(product.Supplier.LogoImg) == "" ? "https://img.zenmetro.com/images/pro-3.jpg" : "https://img.zenmetro.com" + product.Supplier.LogoImg) + "\" /></a></div>\t");
                }
                else
                {
                    stringBuilder.AppendLine("\t                <div class=\"Pro-img\"><a><img src=\"" + HttpUtility.HtmlAttributeEncode(Utils.Utils.GetString(product.Supplier.LogoImg) == "" ? "https://img.zenmetro.com/images/pro-3.jpg" : "https://img.zenmetro.com" + product.Supplier.LogoImg) + "\" /></a></div>\t");
                }

                stringBuilder.AppendLine("\t\t");
                stringBuilder.AppendLine("\t                <div class=\"Pro-con\">\t");
                stringBuilder.AppendLine("\t\t");
                stringBuilder.AppendLine("\t                    <div class=\"Pro-con-info\">\t");
                stringBuilder.AppendLine("\t                        <ul width=\"100%\" cellpadding=\"0\">\t");
                // The product's English name heads the detail list.
                stringBuilder.AppendLine("\t                            <li><span class=\"name\">" + HttpUtility.HtmlEncode(product.EnglishName) + "</span></li>\t");
                stringBuilder.AppendLine("\t                            <li>\t");
                // Remarks, phone, nationality and supplier type are added only when non-empty, the
                // nationality upper-cased.
                if (!Utils.Utils.GetString(product.Remark).Equals(""))
                {
                    stringBuilder.AppendLine("\t  <li> <span class=\"W-tit\">Remarks: </span><span>" + HttpUtility.HtmlEncode(product.Remark) + "</span></li> ");
                }
                if (!Utils.Utils.GetString(product.Supplier.Tel).Equals(""))
                {
                    stringBuilder.AppendLine("\t <li><span class=\"W-tit\">TEL: </span><span>" + HttpUtility.HtmlEncode(product.Supplier.Tel) + "</span></li> ");
                }
                if (Utils.Utils.GetString(product.Supplier.SNationality) != "")
                {
                    stringBuilder.AppendLine("\t                                    <i class=\"tips\">" + HttpUtility.HtmlEncode(product.Supplier.SNationality.ToUpper()) + "</i>\t");
                }
                if (Utils.Utils.GetString(product.Supplier.Type) != "")
                {
                    stringBuilder.AppendLine("\t                                    <i class=\"tips\">" + HttpUtility.HtmlEncode(product.Supplier.Type) + "</i>\t");
                }
                stringBuilder.AppendLine("\t                            </li>\t");
                stringBuilder.AppendLine("\t                        </ul>\t");
                // One line per package: its price after the ￥ sign, a slash, then its grade; price
                // 120 with grade "AR" renders "￥120/AR".
                foreach (PackAge pk in product.PackAges)
                {
                    stringBuilder.AppendLine("  <p class=\"bjgray\"> <span class=\"color_red\">￥" + HttpUtility.HtmlEncode(Convert.ToString(pk.Price)) + "</span>/" + HttpUtility.HtmlEncode(pk.Grade) + "</p>");
                }
                stringBuilder.AppendLine("\t\t");
                stringBuilder.AppendLine("\t                    </div>\t");
                stringBuilder.AppendLine("\t                </div>\t");
                stringBuilder.AppendLine("\t            </div>\t");
                stringBuilder.AppendLine("\t\t");
                stringBuilder.AppendLine("\t        </div>\t");
            }
            // The returned string is placed in the JSON html member by the POST action.
            return stringBuilder.ToString();
        }
    }
}
