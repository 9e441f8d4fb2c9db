/*
 * Builds the chemical product property page for one chemical id and culture. It prepares a visit
 * log entry, renders a related-articles HTML block, and loads the chemical model. It then fills
 * ViewBag with property, GHS, price, related-chemical, NFPA and MSDS data and returns the view
 * with the model. The ShowHtmlState value is computed only for zh-cn visitors whose IP type is
 * "A". The log entry is filled first but written only just before the final View call, so a
 * missing model returns early without logging.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Service.ViewModels;
using System.Text;
using Com.ZenmeTro.Service;
using Com.ZenmeTro.Inquiry.Services;
using Com.ZenmeTro.Inquiry.Service.Repository;
using Com.ZenmeTro.EnterPrise.Service.Services;
using Com.ZenmeTro.M.Model;
using Com.ZenmeTro.Utils;
using System.Text.RegularExpressions;
using System.Data;
using Com.ZenmeTro.M.WebStore.App_Start;


namespace Com.ZenmeTro.M.WebStore.Controllers
{
    public partial class ChemicalController : Com.ZenmeTro.M.WebStore.WebBase.BaseController
    {
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [IPLimit]
        public ActionResult ProductPropertyUS(string language, string id)
        {
            string viewName = "ProductProperty";


            #region 写日志

            LogInfo info = new LogInfo();
            info.Module = "BookScore";
            info.LogType = "4";
            info.TwoModule = "US";
            info.PageUrl = "MChemicalProductPropertyUS";
            info.CBNumber = Utils.Utils.GetString(id);
            info.IP = Request.UserHostAddress;
            info.LoginUserName = UserName;

            #endregion


            // Only this test and the zh-cn test further down ignore case. The later en-us and
            // ja-jp tests are case-sensitive, so "EN-US" gets the English view but skips the GHS,
            // price and English symbol-type branches.
            if (Regex.IsMatch(language, @"^en-us$", RegexOptions.IgnoreCase))
            {
                viewName = "ProductProperty.US-US";
            }

            #region 页面头部资讯

            // If the query returns no rows, this stays empty and ViewBag.Attr_NewsInfo is never
            // assigned.
            string newsHtml = string.Empty;

            DataTable dt = _service.InitNewAContent(id);
            if (dt != null && dt.Rows.Count > 0)
            {
                newsHtml = @"<div class=""title arrow""><b></b>Related articles</div>";

                // Each article row gets its own ul/li pair under the single title div.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string month = dt.Rows[i]["inputTimeMonth"].ToString();
                    string day = dt.Rows[i]["inputTimeDay"].ToString();
                    string year = dt.Rows[i]["inputTimeYear"].ToString();

                    newsHtml = newsHtml + "<ul class=\"list-hh\">";

                    newsHtml = newsHtml + "<li>";

                    // A non-empty NEWID builds the link from the path returned by GetXBCPID.
                    // Otherwise the row's WebUrl column is used directly, and both are prefixed
                    // with "/".
                    if (dt.Rows[i]["NEWID"].ToString().Length > 0)
                    {
                        string Newsfile = _service.GetXBCPID(dt.Rows[i]["NEWID"].ToString());
                        newsHtml = newsHtml + "<h3><a target='_blank' href='/" + Newsfile + "'>" + dt.Rows[i]["Title"] + "</a></h3>";

                    }
                    else
                        newsHtml = newsHtml + "<h3><a target='_blank' href='/" + dt.Rows[i]["WebUrl"] + "'>" + dt.Rows[i]["Title"] + "</a></h3>";

                    // The date is joined as month, a space, day, then a full-width comma and year,
                    // using the three separate input-time columns.
                    newsHtml = newsHtml + "<span>" + month + " " + day + "，" + year + "</span>";

                    newsHtml = newsHtml + "</li>";
                    newsHtml = newsHtml + "</ul>";

                }
                ViewBag.Attr_NewsInfo = newsHtml;

            }

            #endregion



            ChemicalViewModel model = _chemicalService.GetChemicalOld(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id), language);
            // When no model is found, the unsupported-culture view is returned. None of the
            // remaining ViewBag data is loaded and the log entry is not written.
            if (model == null)
            {

                return View("NotSupportGobalization");
            }

            ViewBag.ISGovermentforbidProduct = model.ISGovermentforbidProduct;

            ViewBag.productNum = model.dangerProductNum;

            // The same lookup serves several lists, selected by SymbolType: "b" for natures here
            // and "c" for the security list below.
            var natures = _chemicalService.GetChemicalPropertyForNatureOld(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id) { SymbolType = "b" }, language);
            ViewBag.Natures = natures;

            var secutirys = _chemicalService.GetChemicalPropertyForNatureOld(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id) { SymbolType = "c" }, language);
            ViewBag.Secutirys = secutirys;
            // GHS data is fetched only for en-us and ja-jp.
            if (Regex.IsMatch(language, @"^en-us$") || Regex.IsMatch(language, @"^ja-jp$"))
            {
                var listGHS = _msdsService.GetGHS(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id), language, Request.UserHostAddress);

                ViewBag.GHS = listGHS;
                // H and P codes are requested only when the first GHS entry has a Symbol.
                // Otherwise ViewBag.HCode and ViewBag.PCode are left unset.
                if (listGHS.Count > 0 && listGHS[0].Symbol != null)
                {
                    var HCode = _msdsService.GetGHSPHCode(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id), language, Request.UserHostAddress, "HCode");
                    ViewBag.HCode = HCode;

                    var PCode = _msdsService.GetGHSPHCode(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id), language, Request.UserHostAddress, "PCode");

                    ViewBag.PCode = PCode;
                }
                if (Regex.IsMatch(language, @"^en-us$"))
                {
                    var ProductPrice = _chemicalService.GetChemicalProductPrice(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id), "EN");
                    ViewBag.ProductPrice = ProductPrice;
                }


            }
            ViewBag.LinkProductName = _chemicalService.GetProdNameFromCBNumber(id);

            // Symbol type for uses: en-us gives "E", ja-jp "JP", de-de "DE", and any other culture
            // (zh-cn, ko-kr) "D".
            string symboltype = "D";
            if (Regex.IsMatch(language, @"^en-us$"))
            {
                symboltype = "E";

            }
            else if (Regex.IsMatch(language, @"^ja-jp$"))
            {
                symboltype = "JP";

            }
            else if (Regex.IsMatch(language, @"^de-de$"))
            {
                symboltype = "DE";

            }

            var uses = _chemicalService.GetChemicalPropertyForNatureOld(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id) { SymbolType = symboltype }, language);
            ViewBag.Uses = uses;

            // The mapping for related chemicals differs: default "C", en-us "E", ja-jp "J", and
            // de-de "D". So "D" means German here but is the default in the uses mapping above.
            symboltype = "C";
            if (Regex.IsMatch(language, @"^en-us$"))
            {
                symboltype = "E";

            }
            else if (Regex.IsMatch(language, @"^ja-jp$"))
            {
                symboltype = "J";

            }
            else if (Regex.IsMatch(language, @"^de-de$"))
            {
                symboltype = "D";

            }

            var relates = _chemicalService.GetChemicals(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id) { SymbolType = symboltype }, language);
            ViewBag.Relates = relates;


            ViewBag.CASURL = _chemicalService.GetCasDBUrl(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id) { SymbolType = "C" }, language);

            // Defaults: state 0 and an empty authentication ID, which this branch's comment marks
            // as a non-authenticated customer.
            ViewBag.ShowHtmlState = 0;
            ViewBag.CompanyAuthenticationID = ""; //非认证客户

            ViewBag.userNameStr = "false";

            if (!string.IsNullOrEmpty(UserName))
            {
                ViewBag.userNameStr = "true";

            }

            //获得企业版微站IP Type
            string ipType = _chemicalService.GetIPType(Request.UserHostAddress);
            // The display state is only computed for IP type "A" combined with zh-cn, matched
            // ignoring case.
            if (ipType == "A" && Regex.IsMatch(language, @"^zh-cn$", RegexOptions.IgnoreCase))
            {
                int productNum = 0;
                // productNum comes from the model as text. A non-numeric or null value is replaced
                // with "0" so the int.Parse calls below do not throw.
                if (!int.TryParse(ViewBag.productNum, out productNum))
                {
                    ViewBag.productNum = "0";

                }
                // Resulting states: 3 when there are no products and the product is
                // government-forbidden. 1 when there are products and the visitor is anonymous. 2
                // when there are products, the visitor is logged in, and the authentication ID
                // parses to 0. For example, productNum "5" with no user name gives 1.
                if (int.Parse(ViewBag.productNum) == 0 && ViewBag.ISGovermentforbidProduct == "1")
                {

                    ViewBag.ShowHtmlState = 3;
                }

                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "false")
                {

                    ViewBag.ShowHtmlState = 1;
                }
                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "true")
                {
                    ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);

                    // A non-zero authentication ID leaves the state at 0. The returned ID must be
                    // numeric for int.Parse to succeed.
                    if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                    {
                        ViewBag.ShowHtmlState = 2;
                    }
                }
            }


            // NFPA data and its descriptions are always requested with "EN", whatever the page
            // culture.
            ViewBag.dsNFPA = _chemicalService.GetNFPA(id, Request.UserHostAddress, "EN");

            ViewBag.dsDescription = _chemicalService.GetNFPADescription("EN");

            var msds = _msdsService.GetMsdsTitlesUS(new Com.ZenmeTro.Service.Messages.ChemicalIdRequestToService(id), language);
            ViewBag.MSDS = msds;

            MLog.AddLog(info, "");

            // The view name was chosen at the start: "ProductProperty.US-US" for en-us, otherwise
            // "ProductProperty".
            return View(viewName, model);
        }

    }
}
