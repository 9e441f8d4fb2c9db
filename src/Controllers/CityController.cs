/*
 * Returns a JSON tree of provinces, their cities and, if asked, their counties, built from the
 * result sets of one stored procedure. The action reads language and level from the request, then
 * fills a DataSet through GetSqlDataAdapter, which gets its command from GetSqlCommand. It walks
 * table 0 for provinces, picks each province's cities from table 1 by province id, and picks each
 * city's counties from table 2 by city id. The JSON text is appended by hand. Level sets the
 * depth: 1 gives provinces only, 2 adds cities, and 3 or more adds counties.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.WebBase;
using System;
using Com.ZenmeTro.M.WebStore.App_Start;
namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [NoOverWriteAttibute]
    public class CityController : Controller
    {
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetCountryProvinceCity()
        {
            string language = Request["language"];
            string strLevel = Request["level"];
            int level = 2;
            // TryParse sets level to 0 when it fails, so it is set back to 2 here. A missing or
            // non-numeric level such as "abc" gives 2, while "3" gives 3.
            if (!int.TryParse(strLevel, out level)) level = 2;
            // Only zh-cn or en-us, in any letter case, reaches the database. Any other language,
            // or none, falls through to the empty response at the end.
            if (!string.IsNullOrEmpty(language) && Regex.IsMatch(language, @"^(?:zh-cn|en-us)$", RegexOptions.IgnoreCase))
            {
                SqlDataAdapter da = GetSqlDataAdapter("telvalio..Lp_GetCountryProvinceCity_New", new SqlParameter("@language", language), new SqlParameter("@level", level));
                DataSet city = new DataSet();
                // The adapter's command connection is still closed here, and Fill opens and closes
                // it around the query.
                da.Fill(city);
                System.Text.StringBuilder cityjson = new System.Text.StringBuilder();
                cityjson.Append("[");
                // A level of zero or less skips every table and returns just "[]".
                if (level>0){
                    var provinceData = city.Tables[0].Rows;
                    int ptotal = provinceData.Count;
                    for (int j = 0; j < ptotal; j++)
                    {
                        DataRow pv = provinceData[j];
                        cityjson.Append("{");
                        // The province id is written unquoted as a number, and the trimmed name is
                        // written in quotes.
                        cityjson.AppendFormat("\"pid\":{0},\"p\":\"{1}\"", pv["provId"].ToString(), pv["province"].ToString().Trim());
                        if (level > 1)
                        {
                            // This DataTable filter expression keeps the city rows whose
                            // provparentId equals the current province's id.
                            var cityData = city.Tables[1].Select("provparentId=" + pv["provId"].ToString());
                            int cityCount = cityData.Length;
                            // A province with no cities gets no "c" key at all, rather than an
                            // empty array.
                            if (cityCount > 0)
                            {
                                cityjson.Append(",\"c\":[");
                                for (int i = 0; i < cityCount; i++)
                                {
                                    var ct = cityData[i]; //DataRow 
                                    cityjson.Append("{");
                                    string cityName = ct["city"].ToString().Trim();
                                    cityjson.AppendFormat("\"nid\":{0},\"n\":\"{1}\"", ct["CityId"].ToString(), cityName);
                                    if (level > 2)
                                    {
                                        // The city rows are filtered the same way to get the
                                        // counties, this time on cityId.
                                        var countyData = city.Tables[2].Select("cityId=" + ct["CityId"].ToString());
                                        int countyCount = countyData.Length;
                                        if (countyCount > 0)
                                        {
                                            cityjson.Append(",\"a\":[");
                                            for (int k = 0; k < countyCount; k++)
                                            {
                                                var cnt = countyData[k]; //DataRow
                                                cityjson.Append("{");
                                                string countyName = cnt["county"].ToString().Trim();
                                                // Inside a county object, "p" holds the trimmed
                                                // AreaCode, not a province name.
                                                cityjson.AppendFormat("\"sid\":{0},\"s\":\"{1}\",\"p\":\"{2}\"", cnt["countyId"].ToString(), countyName, cnt["AreaCode"].ToString().Trim());
                                                cityjson.Append("}");
                                                // A comma goes after every element but the last.
                                                // With 3 counties, commas follow k=0 and k=1.
                                                if (k < (countyCount - 1)) cityjson.Append(",");
                                            }
                                            cityjson.Append("]");
                                        }
                                    }
                                    cityjson.Append("}");
                                    if (i < (cityCount - 1)) cityjson.Append(",");
                                }
                                cityjson.Append("]");

                            }
                        }
                        cityjson.Append("}");
                        if (j < (ptotal - 1)) cityjson.Append(",");
                    }
                }
                cityjson.Append("]");
                return Content(cityjson.ToString());
            }
            // Requests for an unsupported language get an empty content result.
            return Content(null);
        }
        private SqlDataAdapter GetSqlDataAdapter(string cmdText, params SqlParameter[] parameters)
        {
            SqlCommand cmd = GetSqlCommand(cmdText, parameters);
            return new SqlDataAdapter(cmd);
        }
        /// <summary>
        /// Builds a stored-procedure command on a new, unopened connection from the "ZenmeTroDB"
        /// connection string. A null parameter array adds no parameters.
        /// </summary>
        private SqlCommand GetSqlCommand(string cmdText, params SqlParameter[] parameters)
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["ZenmeTroDB"].ConnectionString);
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            if (parameters != null)
            {
                foreach (var item in parameters)
                {
                    cmd.Parameters.Add(item);
                }
            }
            return cmd;
        }
    }
}
