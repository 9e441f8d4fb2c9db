/*
 * Serves a series detail page. Index reads SeriesNumber from the query string and passes it to
 * GetTelvaLioSeriesInfoByCbnumber, which runs a stored procedure and returns a DataSet. Index then
 * hands the first four tables to the view through ViewBag. The page title, keywords and
 * description come from the first row of the fourth table, but only when that table has rows.
 */
using System;
using System.Web.Mvc;
using System.Data;

using Com.ZenmeTro.MDatabase;
using Com.ZenmeTro.MDatabase.Model;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.M.WebStore.App_Start;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError]
    [NoOverWriteAttibute]
    public class SeriesProductController : BaseController
    {
        /// <summary>
        /// Seri详细专题页
        /// </summary>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index()
        {
            DataTable dtTelvaLioSeriesInfo;
            DataTable dtTelvaLioSeriesProducts;
            DataTable dtTelvaLioSeriesProductsPrice;
            DataTable dtSeriesMainRelateProduct;
            string title = "";
            string KeyWords = "";
            string Description = "";

            // If the query string has no SeriesNumber, this is null, and the null is passed on to
            // the procedure unchanged.
            string SeriesNumber = Request.QueryString["SeriesNumber"];


            DataSet ds = GetTelvaLioSeriesInfoByCbnumber(SeriesNumber);

            // The procedure must return at least four result sets in this order. If it returns
            // fewer, the Tables indexer throws before the view is rendered.
            dtTelvaLioSeriesInfo = ds.Tables[0];
            dtTelvaLioSeriesProducts = ds.Tables[1];
            dtTelvaLioSeriesProductsPrice = ds.Tables[2];
            dtSeriesMainRelateProduct = ds.Tables[3];

            ViewBag.dtProduct = dtTelvaLioSeriesInfo;
            ViewBag.dtSupplyProduct = dtTelvaLioSeriesProducts;
            ViewBag.dtProductPrice = dtTelvaLioSeriesProductsPrice;
            ViewBag.dtSeriesMainRelateProduct = dtSeriesMainRelateProduct;

            // When the fourth table is empty, the title, keyword and description ViewBag entries
            // are never set, so the view gets none of them.
            if (dtSeriesMainRelateProduct.Rows.Count > 0)
            {
                title = Utils.Utils.GetString(dtSeriesMainRelateProduct.Rows[0], "SeriesName");
                // Keywords and description are built from the series name, e.g. name "X" gives
                // title "X列表_Zenmetro".
                KeyWords = title + "全套杂质_中间体_同位素_标准品_代谢产物";
                Description = "供应" + title + "全套产品，查询" + title + "产品。";

                ViewBag.Name = "";
                ViewBag.Title = title + "列表_Zenmetro";
                ViewBag.KeyWords = KeyWords;
                ViewBag.Description = Description;
                ViewBag.SeriesName = title;
            }
            return View();
        }

        /// <summary>
        /// 根据Seriesnumber查询seri详细信息
        /// </summary>
        /// <param name="SeriesNumber"></param>
        /// <returns></returns>
        public DataSet GetTelvaLioSeriesInfoByCbnumber(string SeriesNumber)
        {
            // A new database object is created on each call, with the connection chosen by the
            // name "SqlServerTelvaLio".
            IDatabase db = new Com.ZenmeTro.MDatabase.Database("SqlServerTelvaLio");
            System.Collections.Generic.List<MDbParameter> parame = new System.Collections.Generic.List<MDbParameter>();
            parame.Add(new MDbParameter("SeriesNumber", SeriesNumber));
            return db.ExecuteProcedureReturnDataSet("TelvaLio.dbo.[SP_GetTelvaLioSeriesInfoByCbnumber_CN]", parame);
        }
    }
}
