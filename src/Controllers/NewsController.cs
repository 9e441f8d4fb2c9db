/*
 * Serves the news pages of an MVC web store. Index and Detail load Chinese-language news through
 * the news service. Both then run the same rules to set ViewBag.ShowHtmlState from a product
 * count, a forbid flag, the login state and the client's IP type. Index_EN and Detail_EN read
 * DataTables from the service, build HTML fragments as strings and hand them to the views through
 * ViewBag; neither passes a model. PagerSetting carries paging numbers to the list view, and
 * StripHT removes tags from text. The only state the actions share is the two services set in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using Com.ZenmeTro.MDatabase.DataSetTableAdapters;
using System.Data;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.M.WebStore.Controllers;
using Com.ZenmeTro.M.WebStore.LuceneService;
using Com.ZenmeTro.MDatabase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;


namespace Com.ZenmeTro.M.WebStore.Controllers
{
    /// <summary>
    /// NewsController 新聞中心Controller
    /// </summary>
    [HandleError]
    [Com.ZenmeTro.M.WebStore.WebBase.NoOverWriteAttibute]
    public class NewsController : Com.ZenmeTro.M.WebStore.WebBase.BaseController
    {

        #region"2012.02.09 版本：1.0"
        /// <summary>
        /// News queries for every action; set once in the constructor and never reassigned.
        /// </summary>
        private readonly IChemicalNewsService _service;

        /// <summary>
        /// Used only by Index and Detail, for product counts, the forbid flag, IP classification
        /// and company authentication lookups.
        /// </summary>
        private readonly IChemicalService _chemicalService;

        public NewsController(IChemicalNewsService service,
            IChemicalService chemicalService)
        {
            _service = service;
            _chemicalService = chemicalService;
        }



        /// <summary>
        /// 取得新聞
        /// </summary>
        /// <param name="language"></param>
        /// <param name="id">ChemicalId</param>
        /// <returns></returns>
        [Com.ZenmeTro.M.WebStore.App_Start.SupportGobalization(Culture = @"^zh-cn$")]
        public ActionResult Index(string language, string id)
        {
            // Asks for all news tied to the chemical id from the route, in the requested language;
            // the result is a collection whose Count is checked next.
            var model = _service.GetChemicalNews(new ChemicalIdRequestToService(id), language);

            // No news for this chemical in this language renders the NotSupportGobalization view
            // instead of an empty list.
            if (model.Count == 0)
            {
                return View("NotSupportGobalization");
            }
            
            // The login state is a string so it can go straight into ViewBag.userNameStr and be
            // compared as "true"/"false" below.
            string loggedIn = "false";
            if (!string.IsNullOrEmpty(UserName)) { loggedIn = "true"; }
            // productNum is only the out target of TryParse; later checks re-read
            // ViewBag.productNum with int.Parse instead.
            int productNum = 0;
            // State 0 is the default and stays unless one of the rules below matches.
            ViewBag.ShowHtmlState = 0;
            ViewBag.CompanyAuthenticationID = "";
            // The service result is indexed: element 0 is the product count as text, element 1 is
            // the forbid flag that is compared with "1".
            ViewBag.productNum = _chemicalService.GetGovermentforbidProductNum(id)[0];
            ViewBag.ISGovermentforbidProduct = _chemicalService.GetGovermentforbidProductNum(id)[1];
            ViewBag.userNameStr = loggedIn;
            // The client's address is classified by the service; only type "A" turns on the rules
            // below.
            string ipType = _chemicalService.GetIPType(Request.UserHostAddress);
            // The rules need both IP type "A" and the language "zh-cn", matched without regard to
            // case.
            if (ipType == "A" && System.Text.RegularExpressions.Regex.IsMatch(language, @"^zh-cn$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                // A count that is not a number is replaced with "0", so the int.Parse calls below
                // read 0 for it.
                if (!int.TryParse(ViewBag.productNum, out productNum))
                {
                    ViewBag.productNum = "0";
                }
                // The three checks are separate ifs, but their conditions on count and login do
                // not overlap, so at most one sets a state. Count 0 with flag "1" gives 3; count 5
                // and anonymous gives 1; count 5, logged in and authentication id 0 gives 2.
                if (int.Parse(ViewBag.productNum) == 0 && ViewBag.ISGovermentforbidProduct == "1")
                {
                    ViewBag.ShowHtmlState = 3;
                }
                if (int.Parse(ViewBag.productNum) > 0 && loggedIn == "false")
                {
                    ViewBag.ShowHtmlState = 1;
                }
                if (int.Parse(ViewBag.productNum) > 0 && loggedIn == "true")
                {
                    // The authentication id is looked up only for a logged-in user with products,
                    // and it is kept in ViewBag for the view.
                    ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);
                    if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                    {
                        ViewBag.ShowHtmlState = 2;
                    }
                }
            }

            // The news list is the model; the flags travel separately in ViewBag.
            return View(model);
        }

        /// <summary>
        /// 取得新聞明細
        /// </summary>
        /// <param name="language"></param>
        /// <param name="id">ID</param>
        /// <returns></returns>
        [Com.ZenmeTro.M.WebStore.App_Start.SupportGobalization(Culture = @"^zh-cn$")]
        [Com.ZenmeTro.M.WebStore.WebBase.NoOverWriteAttibute]
        public ActionResult Detail(string language, int id)
        {
            // Here the id is a news id, not a chemical id, so the service returns a single item;
            // null means it was not found for this language.
            var data = _service.GetChemicalNews(new ChemicalNewsIdRequestToService(id), language);

            if (data == null)
            {
                return View("NotSupportGobalization");
            }

            // A second query by the item's own ChemicalId lists the news for the same chemical,
            // for the related-news section.
            var model = _service.GetChemicalNews(new ChemicalIdRequestToService(data.ChemicalId), language);

            ViewBag.RelationNews = model;


            // The same ShowHtmlState rules as Index, except every chemical lookup uses
            // data.ChemicalId instead of a route value.
            string loggedIn = "false";
            if (!string.IsNullOrEmpty(UserName)) { loggedIn = "true"; }
            int productNum = 0;
            ViewBag.ShowHtmlState = 0;
            ViewBag.CompanyAuthenticationID = "";
            ViewBag.productNum = _chemicalService.GetGovermentforbidProductNum(data.ChemicalId)[0];
            ViewBag.ISGovermentforbidProduct = _chemicalService.GetGovermentforbidProductNum(data.ChemicalId)[1];
            ViewBag.userNameStr = loggedIn;
            string ipType = _chemicalService.GetIPType(Request.UserHostAddress);
            if (ipType == "A" && System.Text.RegularExpressions.Regex.IsMatch(language, @"^zh-cn$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                if (!int.TryParse(ViewBag.productNum, out productNum))
                {
                    ViewBag.productNum = "0";
                }
                if (int.Parse(ViewBag.productNum) == 0 && ViewBag.ISGovermentforbidProduct == "1")
                {
                    ViewBag.ShowHtmlState = 3;
                }
                if (int.Parse(ViewBag.productNum) > 0 && loggedIn == "false")
                {
                    ViewBag.ShowHtmlState = 1;
                }
                if (int.Parse(ViewBag.productNum) > 0 && loggedIn == "true")
                {
                    ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);
                    if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                    {
                        ViewBag.ShowHtmlState = 2;
                    }
                }
            }


            // The single news item is the model, with the related list in ViewBag.RelationNews.
            return View(data);
        }






        #endregion


        #region 版本：2.0 新增按月查询内容
        
        /// <summary>
        /// 所有的关于资讯的内容,建议使用
        /// </summary>
        /// <param name="language"></param>
        /// <param name="IndexValue">分类关键字，Index为资讯中心</param>
        /// <param name="pg">页码</param>
        /// <returns></returns>
        [Com.ZenmeTro.M.WebStore.App_Start.SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index_EN(string language, string IndexValue, int pg = 1)
        {
            if (pg != 1)
            {
                // "Index" means the whole article centre, and any other value is a category. For
                // pages after the first, the page number is appended with no separator: "Dyes" on
                // page 3 gives "Dyes Articles List Page3".
                ViewBag.PageTitle = (IndexValue == "Index" ? "Articles Catagory List Page" : IndexValue + " Articles List Page") + pg.ToString();
            }
            else
            {
                ViewBag.PageTitle = IndexValue == "Index" ? "Articles Catagory List" : IndexValue + " Articles List";
            }
            // Keywords are fixed text for the centre and the category value itself otherwise.
            if (IndexValue == "Index")
            {
                 ViewBag.PageKeywords = "Articles Catagory List";
            }
            else
            {
                ViewBag.PageKeywords = IndexValue;
            }
            // One page of articles for the category; pg is passed through unchanged.
            System.Data.DataTable da = _service.GetNews_EN(IndexValue, pg);
            // NewList collects one block per article, and NewListInfo holds the category
            // description box, which is built only from the first row.
            string NewList = "";
            string NewListInfo = "";
            if (da != null && da.Rows.Count > 0)
            {
                for (int i = 0; i < da.Rows.Count; i++)
                {
                    string description = String.Empty;
                    // The date comes as three separate columns and is shown as "month day，year"
                    // with a full-width comma.
                    string month = da.Rows[i]["inputTimeMonth"].ToString();
                    string day = da.Rows[i]["inputTimeDay"].ToString();
                    string year = da.Rows[i]["inputTimeYear"].ToString();
                    // The image lookup is given the article body, and the first row's ImgUrl
                    // becomes a 99x99 thumbnail when one is found.
                    DataTable dt = _service.GetImageUrl(da.Rows[i]["MainTxt"].ToString());
                    if (da.Rows[i]["Descripton"].ToString().Length > 200)
                        description = StripHT(da.Rows[i]["Descripton"].ToString().Substring(0, 200));
                    else
                        description = StripHT(da.Rows[i]["Descripton"].ToString());

                    // Each article is wrapped in an m-nl-1 block, and the article links are
                    // root-relative paths built from WebUrl.
                    NewList += " <div class=\"m-nl-1\">";
                    
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            NewList += "<div class=\"news-img\">";
                            NewList += "<a href=\"/" + da.Rows[i]["WebUrl"] + "\">";
                            NewList += "<img src=\"" + dt.Rows[0]["ImgUrl"].ToString() + "\" alt=\"\" width=\"99\" height=\"99\">";
                            NewList += "</a>";
                            NewList += "</div>";
                        }

                       // Both branches write the same heading. Only category pages also set
                       // Navigation and NavigationTitle, which are rewritten on every row, so the
                       // last row's category remains.
                       if (IndexValue == "Index")
                       {
                           NewList += "<h1> <a href=\"/" + da.Rows[i]["WebUrl"] + "\">" + da.Rows[i]["Title"].ToString() + "</a></h1>";
                       }
                       else
                       {
                           NewList += "<h1><a href=\"/" + da.Rows[i]["WebUrl"] + "\">" + da.Rows[i]["Title"].ToString() + "</a></h1>";
                           //详细页面
                           ViewBag.Navigation = "&nbsp;><a href=\"/Articlelist/" + da.Rows[i]["CategoryName_Format"] + ".htm\">" + da.Rows[i]["CategoryName_Format"] + "</a>";
                           // The route value is HTML-encoded before it goes into the navigation
                           // text.
                           ViewBag.NavigationTitle = "&nbsp;>" + HttpUtility.HtmlEncode(IndexValue);
                       }
                       NewList += "<div class=\"c-gray\">" + month + " " + day + "，" + year + "</div> ";
                       // This category link has no leading slash, so it resolves relative to the
                       // current page path.
                       NewList += "<a class=\"ml_1\" href=\"" + da.Rows[i]["CategoryName_Format"] + ".htm\">" + da.Rows[i]["CategoryName"] + "</a> ";
                    


                    NewList += "</div>";

                    // 列表页面SEO优化
                    if (i == 0)
                    {
                        // Only the first row is used here, and it reads the Description column
                        // (not Descripton). A non-empty value on a category page produces a
                        // collapsible box: a checkbox plus More/Less labels around the
                        // tag-stripped text. ViewBag.Name is also set to the category name.
                        if (!string.IsNullOrEmpty(da.Rows[0]["Description"].ToString()))
                        {
                            if (IndexValue != "Index")
                            {
                                ViewBag.Name = da.Rows[0]["CategoryName"].ToString();
                                NewListInfo += "<div class=\"grid-item\">";
                                NewListInfo += "<input type=\"checkbox\">";
                                NewListInfo += "<div class=\"case-block\">";
                                NewListInfo += "<div>More</div>";
                                NewListInfo += "<div>Less</div>";
                                NewListInfo += "</div>";
                                NewListInfo += "<div class=\"detail\">" + StripHT(da.Rows[0]["Description"].ToString()) + "</div>";
                                NewListInfo += "</div> ";
                            }
                     
                        }
                        
                    }
                }

                //列表页面
                if (IndexValue == "Index")
                {
                    // This block runs only when rows exist. On category pages the meta description
                    // is the first row's Description cut to 200 characters: 350 characters give
                    // the first 200. Tags are not stripped here.
                    ViewBag.PageDescription = "Articles Catagory List";
                }
                else
                {
                    ViewBag.PageDescription = da.Rows[0]["Description"].ToString().Length > 200 ? da.Rows[0]["Description"].ToString().Substring(0, 200) : da.Rows[0]["Description"].ToString();
                }
            }

    
            // These values are set even when the page had no rows, so the view then gets empty
            // strings.
            ViewBag.UrlName = IndexValue;
            ViewBag.NewListInfo = NewListInfo;
            ViewBag.NewList = NewList;

            string NewsCategory = string.Empty;
            // Every category becomes a link to /Articlelist/{categoryname_format}.htm, separated
            // by spaces.
            DataTable dx = _service.NewsCategory();
            if (dx != null && dx.Rows.Count > 0)
            {
                for (int i = 0; i < dx.Rows.Count; i++)
                {
                    NewsCategory += "<a href=\"/Articlelist/" + dx.Rows[i]["categoryname_format"] + ".htm\">" + dx.Rows[i]["CategoryName"].ToString() + "</a> ";
                }
            }
            ViewBag.NewsCategory = NewsCategory;


            // 分页
            DataTable count = _service.GetNews_PageCount(IndexValue);
            PagerSetting setting = new PagerSetting();
            // The count query runs whether or not the page had rows, and its first row must hold
            // Total and Pages. Pages comes from the database and is not computed from Total and
            // PageSize.
            setting.Total = Convert.ToInt32(count.Rows[0]["Total"].ToString());
            setting.Pages = Convert.ToInt32(count.Rows[0]["Pages"].ToString());

            //一页10条记录
            setting.PageSize = 10;
            // 当前是第几页
            setting.Page = pg;
            // Page is the requested pg, which defaults to 1 for the first page.
            ViewBag.PagerSetting = setting;
            
            // No model is passed, so the view reads everything from ViewBag.
            return View();
        }


        /// <summary>
        /// Builds an English article detail page keyed by IndexValue, along with sidebars for the
        /// product, related news, previous/next articles, related questions and supplier offers.
        /// </summary>
        [Com.ZenmeTro.M.WebStore.App_Start.SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Detail_EN(string language, string IndexValue)
        {
            // Every row is looped over. Most ViewBag values are overwritten on each pass, so the
            // last row's values remain, while NewInfo concatenates the bodies of all rows.
            System.Data.DataTable da = _service.GetNewsInfo_EN(IndexValue);
            string NewInfo = string.Empty;
            if (da != null && da.Rows.Count > 0)
            {
                for (int i = 0; i < da.Rows.Count; i++)
                {
                    //详细页面
                    string month = da.Rows[i]["inputTimeMonth"].ToString();
                    string day = da.Rows[i]["inputTimeDay"].ToString();
                    string year = da.Rows[i]["inputTimeYear"].ToString();

                    // Each run of non-word characters in the category name becomes "-" to form the
                    // link slug: "Organic Chemistry & Dyes" gives "Organic-Chemistry-Dyes". The
                    // article key is HTML-encoded.
                    ViewBag.DetailNavigation = "&nbsp;><a href=\"/Articlelist/" + Regex.Replace(da.Rows[i]["CategoryName"].ToString(), @"(\W+)", "-") + ".htm\">" + Regex.Replace(da.Rows[i]["CategoryName"].ToString(), @"(\W+)", "-") + "</a>&nbsp;>" + HttpUtility.HtmlEncode(IndexValue);
                    ViewBag.Name = da.Rows[i]["Title"].ToString();
                    ViewBag.NewsInfoTime = month + " " + day + "，" + year;
                    NewInfo += da.Rows[i]["MainTxt"].ToString();

                    // The page title is the article title with a fixed site suffix, and keywords
                    // and description come straight from the row.
                    ViewBag.NewDetailTitle = da.Rows[i]["Title"].ToString() + "_Zenmetro";
                    ViewBag.NewDetailKeywords = da.Rows[i]["KeyWords"].ToString();
                    ViewBag.NewDetailDescription = da.Rows[i]["Descripton"].ToString();

                    // Looking up by title gives the news ID. If nothing is found, id stays 0, and
                    // that 0 is then passed to the related, previous/next and question queries
                    // below.
                    DataTable Products = _service.GetNewInfo(da.Rows[i]["Title"].ToString());
                    int id = 0;
                    string Categoryid = "";
                    string CategoryName = "";
                    if (Products != null && Products.Rows.Count > 0)
                    {
                        id = Convert.ToInt32(Products.Rows[0]["ID"].ToString());
                        Categoryid = Products.Rows[0]["CategoryID"].ToString();
                        CategoryName = Products.Rows[0]["CategoryName"].ToString();
                    }

                    //产品
                    string CBNumber = da.Rows[i]["CBNumber"].ToString();
                    // Product rows for the article's CBNumber. Each row overwrites ImgUrl and
                    // Product, so the last row is the one shown, and an empty StructureURL falls
                    // back to a local placeholder image.
                    System.Data.DataTable zenmetro1 = _service.GetProInfo(da.Rows[i]["CBNumber"].ToString());
                    if (zenmetro1 != null && zenmetro1.Rows.Count > 0)
                    {
                        for (int ipd = 0; ipd < zenmetro1.Rows.Count; ipd++)
                        {

                            string ImgUrl1 = "";
                            if (zenmetro1.Rows[ipd]["StructureURL"].ToString().Length > 0)
                                ImgUrl1 = zenmetro1.Rows[ipd]["StructureURL"].ToString();
                            else
                                ImgUrl1 = "../images/pro-3.jpg";

                            ViewBag.ImgUrl = "<a href=\"/ProductChemicalProperties" + CBNumber + "_EN.htm\" target=\"_blank\"><img id=\"ProImg\" src=\"https://www.zenmetro.example/" + ImgUrl1 + "\"></a>";

                            ViewBag.Product = " <a href=\"/ChemicalProductProperty_EN_" + CBNumber + ".htm\">" + zenmetro1.Rows[ipd]["ProdEName"].ToString() + "</a> <br>" + zenmetro1.Rows[ipd]["CAS"].ToString() + "  ";
                        }
                    }


                    //相关新闻
                    string ProductNews = String.Empty;
                    string productnewInfo = String.Empty;
                    // Related news is chosen by this row's CategoryID and the news id found above.
                    DataTable productnew = _service.GetProductNewsInfo(da.Rows[i]["CategoryID"].ToString(), id);
                    if (productnew != null && productnew.Rows.Count > 0)
                    {
                        productnewInfo = " <div class=\"grid-item\"> <div>  <h3>You may like</h3>";
                        for (int ii = 0; ii < productnew.Rows.Count; ii++)
                        {
                            string month1 = productnew.Rows[ii]["inputTimeMonth"].ToString();
                            string day1 = productnew.Rows[ii]["inputTimeDay"].ToString();
                            string year1 = productnew.Rows[ii]["inputTimeYear"].ToString();
                            string NewTitle = string.Empty;
                            string NewsTitle = productnew.Rows[ii]["NewsTitle"].ToString();
                            // Titles over 100 characters are cut to 35 characters plus "....". A
                            // 120-character title shows 35 characters, while a 90-character title
                            // is shown whole.
                            if (NewsTitle.Length > 100)
                                NewTitle = NewsTitle.Substring(0, 35) + "....";
                            else
                                NewTitle = NewsTitle;

                            ProductNews += "<div>";
                            ProductNews += "<a href=\"/" + productnew.Rows[ii]["WebUrl"] + "\"> " + NewTitle + "</a>";
                            ProductNews += "<div class=\"c-gray\">" + month1 + " " + day1 + ", " + year1 + "</div>";
                            ProductNews += "</div>";


                        }
                        // The "You may like" wrapper is added only when there are rows; with none,
                        // XGNewsInfo stays unset.
                        ProductNews = productnewInfo + ProductNews + " </div> </div>";
                        ViewBag.XGNewsInfo = ProductNews;
                    }

                    //相关资讯(上一条，下一条)
                    string PreOrNext = String.Empty;
                    string PreOrNextNews1 = String.Empty;
                    // Neighbouring articles are fetched by news id and laid out like the list
                    // page, with an optional thumbnail from the body, a title link and a date.
                    DataTable PreOrLastNews = _service.GetPrevOrNext_News(id);
                    if (PreOrLastNews != null && PreOrLastNews.Rows.Count > 0)
                    {
                        PreOrNextNews1 = "<div class=\"grid-item\"> <div class=\"m-news-list\"> <h3>See also</h3>";
                        for (int pornli = 0; pornli < PreOrLastNews.Rows.Count; pornli++)
                        {
                            string month2 = PreOrLastNews.Rows[pornli]["inputTimeMonth"].ToString();
                            string day2 = PreOrLastNews.Rows[pornli]["inputTimeDay"].ToString();
                            string year2 = PreOrLastNews.Rows[pornli]["inputTimeYear"].ToString();

                            DataTable dt = _service.GetImageUrl(PreOrLastNews.Rows[pornli]["MainTxt"].ToString());
                            PreOrNext += "<div class=\"m-nl-1\">";
                            
                               if (dt != null && dt.Rows.Count > 0)
                                  PreOrNext += "<div class=\"news-img\"><a href=\"/" + PreOrLastNews.Rows[pornli]["WebUrl"] + "\"><img src=\"" + dt.Rows[0]["ImgUrl"].ToString() + "\" alt=\"\" width=\"99\" height=\"99\"></a></div>";
                               PreOrNext += "<a href=\"/" + PreOrLastNews.Rows[pornli]["WebUrl"] + "\">" + PreOrLastNews.Rows[pornli]["Title"] + "</a>";
                               PreOrNext += "<div class=\"c-gray\">" + month2 + " " + day2 + ", " + year2 + "</div>";

                            PreOrNext += "</div>";
                        }
                        PreOrNext = PreOrNextNews1 + PreOrNext + "</div></div>";
                        ViewBag.PrevOrNextNews = PreOrNext;
                    }


                    //相关论文与问题
                    string QusAndNews = String.Empty;
                    string NewQusInfo = String.Empty;
                    // Related articles and questions are matched by both CBNumber and news id.
                    DataTable NewQusInfoEn = _service.GetNewQusInfoEn(CBNumber, id);
                    if (NewQusInfoEn != null && NewQusInfoEn.Rows.Count > 0)
                    {
                        NewQusInfo = "<div class=\"grid-item\"> <div class=\"m-news-list\"> <h3>Related articles And Qustion</h3>";
                        for (int nqi = 0; nqi < NewQusInfoEn.Rows.Count; nqi++)
                        {
                            DataTable dt = _service.GetImageUrl(NewQusInfoEn.Rows[nqi]["MainTxt"].ToString());
                            string month3 = NewQusInfoEn.Rows[nqi]["inputTimeMonth"].ToString();
                            string day3 = NewQusInfoEn.Rows[nqi]["inputTimeDay"].ToString();
                            string year3 = NewQusInfoEn.Rows[nqi]["inputTimeYear"].ToString();
                            QusAndNews += "<div class=\"m-nl-1\">";

                            if (dt != null && dt.Rows.Count > 0)
                                QusAndNews += "<div class=\"news-img\"><a href=\"/" + NewQusInfoEn.Rows[nqi]["WebUrl"] + "\"><img src=\"" + dt.Rows[0]["ImgUrl"].ToString() + "\"  alt=\"\" width=\"99\" height=\"99\"></a></div>";
                            QusAndNews += "<a href=\"/" + NewQusInfoEn.Rows[nqi]["WebUrl"] + "\">" + NewQusInfoEn.Rows[nqi]["Title"] + "</a>";
                            QusAndNews += "<div class=\"c-gray\">" + month3 + " " + day3 + ", " + year3 + "</div>";
                            QusAndNews += "</div>";
                        }
                        QusAndNews = NewQusInfo + QusAndNews + "</div></div>";
                        ViewBag.QusAndNews = QusAndNews;
                    }


                    //供应商信息
                    DataTable ProductSupplierEn = _service.GetImageProduct(CBNumber).Tables[0];
                    // The same call supplies two tables: table 0 holds the supplier product rows
                    // and table 1 holds price rows that are linked by supplier-product ID.
                    DataTable ProductSupplierImage = _service.GetImageProduct(CBNumber).Tables[1];
                    //获取产品的名称
                    DataTable productNameEn = _service.GetProductNameAndStructureByCBNumber(CBNumber).Tables[0];
                    // The first table's first row says whether this is a main product, through
                    // IsMainProduct equal to "1".
                    DataSet set = _service.ProductIsMainProduct(CBNumber);
                    DataTable TelvaLioProductdtEn = _service.GetTelvaLioProductCASDetail(CBNumber, "C").Tables[0];
                    bool isMain = false;
                    string maincasEn = string.Empty;
                    string maincasOrderEn = string.Empty;
                    string mainOrderEn = string.Empty;
                    string mainEn = string.Empty;
                    string mainOEn = string.Empty;
                    string MAINENBOrderEn = string.Empty;
                    string ProductinfoEn = string.Empty;
                    string ProductTitleEn = string.Empty;
                    string ProductListEn = string.Empty;
                    // A missing set, a missing table or an empty table all leave isMain false and
                    // the name fields empty.
                    if (set != null)
                    {
                        if (set.Tables.Count > 0)
                        {
                            if (set.Tables[0].Rows.Count > 0)
                            {
                                isMain = set.Tables[0].Rows[0]["IsMainProduct"].ToString() == "1";
                                mainEn = set.Tables[0].Rows[0]["ProductEnName"].ToString();
                                mainOrderEn = set.Tables[0].Rows[0]["ProdENameOrder"].ToString();
                                maincasEn = set.Tables[0].Rows[0]["CAS"].ToString();
                                maincasOrderEn = set.Tables[0].Rows[0]["CasOrder"].ToString();
                                MAINENBOrderEn = set.Tables[0].Rows[0]["CBNumberOrder"].ToString();
                            }
                        }
                    }
                    if (isMain)
                    {
                        if (mainEn.Length > 50)
                        {
                            if (maincasEn != "")
                            {
                                ProductinfoEn = maincasEn;
                                mainOEn = maincasOrderEn;
                            }
                            else
                            {
                                ProductinfoEn = CBNumber;
                                mainOEn = MAINENBOrderEn;
                            }
                        }
                        else
                        {
                            ProductinfoEn = mainEn;
                            mainOEn = mainOrderEn;
                        }
                    }
                    if (ProductSupplierEn != null && ProductSupplierEn.Rows.Count > 0)
                    {
                        // The "Lastest Price" heading is written only when a product name exists
                        // and the product is a main product.
                        if (productNameEn != null && productNameEn.Rows.Count > 0 && isMain)
                        {
                            ProductTitleEn = "<div class=\"grid-item\">  <div class=\"wrap-line\">";
                            ProductTitleEn += "<h3>Lastest Price from " + productNameEn.Rows[0]["ProdEName"] + " manufacturers</h3>";
                        }
                        for (int ipse = 0; ipse < ProductSupplierEn.Rows.Count; ipse++)
                        {
                            // DataTable.Select finds the price rows whose
                            // TelvaLioProductOfSuppliersID equals this supplier row's ID, in table
                            // order.
                            System.Data.DataRow[] drImage = ProductSupplierImage.Select("TelvaLioProductOfSuppliersID=" + ProductSupplierEn.Rows[ipse]["ID"].ToString());

                            ProductListEn += "<div>";
                            ProductListEn += "<div><strong>" + ProductSupplierEn.Rows[ipse]["ProdEName"].ToString() + "</strong></div>";
                            // The thumbnail is derived by replacing "Raw" with "Small" in the
                            // stored image URL.
                            ProductListEn += "<img src=\"" + ProductSupplierEn.Rows[ipse]["ProductImgURL"].ToString().Replace("Raw", "Small") + "\" width=\"120\" height=\"100\">";
                            ProductListEn += "<br>";
                            // Two or more price rows show a range from the first price to the
                            // last, with the last row's unit. Prices 10, 12.5 and 30 give "US
                            // $10.00-30.00". One row shows a single price, and none shows no
                            // price.
                            if (drImage.Length >= 2)
                                ProductListEn += "<b class=\"color_red\">US $" + string.Format("{0:F2}", drImage[0]["SupplierListPrice"]) + "-" + string.Format("{0:F2}", drImage[drImage.Length - 1]["SupplierListPrice"]) + "</b>/" + drImage[drImage.Length - 1]["Unit"].ToString() + "";
                            else if (drImage.Length == 1)
                                ProductListEn += "<b class=\"color_red\">US $" + string.Format("{0:F2}", drImage[0]["SupplierListPrice"]) + "</b>/" + drImage[0]["Unit"].ToString() + "";

                            // A non-empty UpdateTime is shown as yyyy-MM-dd; otherwise an empty
                            // span keeps the layout.
                            if (ProductSupplierEn.Rows[ipse]["UpdateTime"].ToString().Length > 0)
                                ProductListEn += "<span class=\"c-gray\">" + Convert.ToDateTime(ProductSupplierEn.Rows[ipse]["UpdateTime"]).ToString("yyyy-MM-dd") + "</span>";
                            else
                                ProductListEn += "<span class=\"c-gray\"></span>";

                            ProductListEn += "<dl>";
                            ProductListEn += "<dt>CAS:</dt>";
                            ProductListEn += "<dd>" + ProductSupplierEn.Rows[ipse]["CAS"].ToString() + "</dd>";
                            ProductListEn += "<dt>Min. Order:</dt>";
                            ProductListEn += "<dd>" + ProductSupplierEn.Rows[ipse]["MinOrder"].ToString() + "</dd>";
                            ProductListEn += "<dt>Purity:</dt>";
                            ProductListEn += "<dd>" + ProductSupplierEn.Rows[ipse]["Purity"].ToString() + "</dd>";
                            ProductListEn += "<dt>Supply Ability:</dt>";
                            ProductListEn += "<dd>" + ProductSupplierEn.Rows[ipse]["SupplyAbility"].ToString() + "</dd>";
                            ProductListEn += "</dl>";
                            ProductListEn += "</div>";
                        }

                        ProductListEn = ProductTitleEn + ProductListEn + "</div></div>";
                        ViewBag.ProductInfo = ProductListEn;
                    }
                }
            }
            // NewInfo is stored after the loop and is an empty string when no article rows were
            // found.
            ViewBag.NewInfo = NewInfo;
            return View();
        }
        #endregion
        /// <summary>
        /// Holds the paging numbers for the list view. Page counts from 1, and Index_EN fixes
        /// PageSize at 10.
        /// </summary>
        public class PagerSetting
        {

            /// <summary>
            /// PageSize：一页的记录数；Page：当前页面；Pages：总页数；Total：总记录数
            /// </summary>
            public int PageSize { get; set; }
            public int Page { get; set; }
            public int Pages { get; set; }
            public int Total { get; set; }
        }
        
        /// <summary>
        /// 去除HTML标记
        /// </summary>
        /// <param name="strHtml">标记字符串</param>
        /// <returns></returns>
        public static string StripHT(string strHtml)
        {
            // The lazy ".+?" removes each "<" up to the nearest ">": "<b>Hi</b> there" gives "Hi
            // there". "<>" stays because at least one character is required, and since "." does
            // not match a newline, a tag that spans lines stays too.
            Regex objRegExp = new Regex("<.+?>", RegexOptions.IgnoreCase);
            return objRegExp.Replace(strHtml, "");
        }
    }
}
