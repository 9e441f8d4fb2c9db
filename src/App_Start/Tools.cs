/*
 * Static helpers for the web store: product pages read chemical properties, hazard symbols, MSDS
 * links, supplier lists and reagent prices from the database. Each read method asks DB for an
 * adapter on a stored procedure, fills a DataSet and reads its first table, except the non-Chinese
 * supplier query, which reads the second. Results come back as text, HTML fragments or small view
 * models. Other methods save and load WeiXin subscriber records and news material, send mail over
 * SMTP and SMS through a chain of senders, and generate random numbers, per-process ids and short
 * random passwords. The only shared state is the id counter and its lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.ViewModels.Shopping;
using System.Text.RegularExpressions;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Threading;
namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// All members are static. The only fields are the runtime-id counter and its lock object.
    /// </summary>
    public class Tools
    {
        /// <summary>
        /// The constructor is private, so no instance is ever created and every member is reached
        /// through the class name.
        /// </summary>
        private Tools()
        {
        }

        /// <summary>
        ///  取中文性质
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <returns></returns>
        public static string GetOldProductPropertyHolder_CN(string cbnumber)
        {
            // Each row of the procedure's first table adds its PropertyCName and then one space.
            // Rows "A" and "B" give "A B " with a trailing space, and no rows give an empty
            // string.
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_GetProductPropertyByCBNumber_Link_Main",
                new SqlParameter("@CBNumber", cbnumber));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            StringBuilder builder = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                builder.Append(dr["PropertyCName"].ToString());
                builder.Append(" ");
            }
            return builder.ToString();
        }

        /// <summary>
        ///  取英文性质
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <returns></returns>
        public static string GetOldProductPropertyHolder_EN(string cbnumber)
        {
            // This is the same joining as GetOldProductPropertyHolder_CN, fed by the "_2"
            // procedure for the same CB number.
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_GetProductPropertyByCBNumber_Link_Main_2",
                new SqlParameter("@CBNumber", cbnumber));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            StringBuilder builder = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                builder.Append(dr["PropertyCName"].ToString());
                builder.Append(" ");
            }
            return builder.ToString();
        }

        /// <summary>
        ///  获取CN-MSDS
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <param name="productName"></param>
        /// <returns></returns>
        public static string GetOldProductPropertyMSDS_CN(string cbnumber, string productName)
        {
            // The result is an HTML fragment: a heading with the product name, then one link per
            // row built from URL and Title. With no rows it returns an empty string, so callers
            // can skip the section entirely.
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_MT_GetMSDS_ChemBook", new SqlParameter("@CBNumber", cbnumber));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            StringBuilder builder = new StringBuilder();
            if (dt.Rows.Count > 0)
            {
                // The heading is only written once at least one row exists, so the fragment is
                // never a bare heading.
                builder.Append("<H3>" + productName + " MSDS</H3><BR>");
                foreach (DataRow dr in dt.Rows)
                {
                    builder.Append("<a Title='" + productName + " MSDS' href=" + dr["URL"].ToString() + ">" + dr["Title"].ToString() + "</a><BR>");
                }
            }

            return builder.ToString();
        }

        /// <summary>
        ///  获取JP-MSDS
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <param name="productName"></param>
        /// <returns></returns>
        public static string GetOldProductPropertyMSDS_JP(string cbnumber, string productName)
        {
            // This builds the same markup as the CN MSDS method, but its rows come from the
            // ChemBookEN procedure.
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_MT_GetMSDS_ChemBookEN", new SqlParameter("@CBNumber", cbnumber));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            StringBuilder builder = new StringBuilder();
            if (dt.Rows.Count > 0)
            {
                builder.Append("<H3>" + productName + " MSDS</H3><BR>");
                foreach (DataRow dr in dt.Rows)
                {
                    builder.Append("<a Title='" + productName + " MSDS' href=" + dr["URL"].ToString() + ">" + dr["Title"].ToString() + "</a><BR>");
                }
            }

            return builder.ToString();
        }

        /// <summary>
        ///  获取CNProductMedical
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <param name="productName"></param>
        /// <returns></returns>
        public static string GetOldProductPropertyProductMedical_CN(string cbnumber, string productName)
        {
            // This follows the same pattern as the MSDS methods. The link text comes from ProdName
            // instead of Title, and the heading uses the Chinese label for a chemical drug
            // instruction sheet.
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_MT_GetMedical_ChemBook", new SqlParameter("@CBNumber", cbnumber));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            StringBuilder builder = new StringBuilder();
            if (dt.Rows.Count > 0)
            {
                builder.Append("<H3>" + productName + " 化学药品说明书</H3><BR>");
                foreach (DataRow dr in dt.Rows)
                {
                    builder.Append("<a Title='" + productName + " 化学药品说明书' href=" + dr["URL"].ToString() + ">" + dr["ProdName"].ToString() + "</a><BR>");
                }
            }

            return builder.ToString();
        }

        /// <summary>
        ///  获取三相图产品列表
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <returns></returns>
        public static List<RawMaterialsViewModel> GetSXYProductOld(string cbnumber, string type,string language)
        {
            // Matching is exact and case-sensitive because of the ^ and $ anchors, so "EN-US" or
            // "en" keeps the default "CN". Only five language strings change the code.
            string Language = "CN";
            if (Regex.IsMatch(language, @"^zh-cn$")) { Language = "CN"; }
            else if (Regex.IsMatch(language, @"^en-us$")) { Language = "EN"; }
            else if (Regex.IsMatch(language, @"^ja-jp$")) { Language = "JP"; }
            else if (Regex.IsMatch(language, @"^de-de$")) { Language = "DE"; }
            else if (Regex.IsMatch(language, @"^ko-kr$")) { Language = "KR"; }
            // The procedure receives the CB number, the type string unchanged, and the short
            // language code chosen above.
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_GetProductRelateSXYProduct",
                new SqlParameter("@CBNumber", cbnumber), new SqlParameter("@TYPE", type), new SqlParameter("@Language", Language));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];

            List<RawMaterialsViewModel> list = new List<RawMaterialsViewModel>();

            foreach (DataRow dr in dt.Rows)
            {
                RawMaterialsViewModel RawMaterials = new RawMaterialsViewModel();

                // ChemicalId takes the related product's CB number from the row, not the CB number
                // that was passed in.
                RawMaterials.ChemicalId = dr["RelateCBNumber"].ToString();

                // The name column is chosen again from the raw language string. For any value
                // outside the five listed, the query still runs with "CN", but RelateType keeps
                // its default on every item.
                if (Regex.IsMatch(language, @"^zh-cn$")) {
                    RawMaterials.RelateType = dr["ProdCName"].ToString(); }
                else if (Regex.IsMatch(language, @"^en-us$")) {
                   RawMaterials.RelateType = dr["ProdEName"].ToString(); }
                else if (Regex.IsMatch(language, @"^ja-jp$")) {
                    RawMaterials.RelateType = dr["ProdJPName"].ToString(); }
                else if (Regex.IsMatch(language, @"^de-de$")) {
                    RawMaterials.RelateType = dr["ProdDEName"].ToString(); }
                else if (Regex.IsMatch(language, @"^ko-kr$")) {
                    RawMaterials.RelateType = dr["ProdKRName"].ToString(); }
                list.Add(RawMaterials);
            }
            return list;
        }

        /// <summary>
        ///  获取危险品标志
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <returns></returns>
        public static List<string> GetProductSYMBOL(string cbnumber,string language)
        {
            // The defaults are "CNP" with LP_GetProductSYMBOL. These apply to zh-cn and to every
            // unlisted language, such as ko-kr.
            string lang = "CNP";
            string proName = "LP_GetProductSYMBOL";
            // en-us and de-de change only the symbol type to "ENP". ja-jp changes both the
            // procedure and the type.
            if (Regex.IsMatch(language, @"^en-us$")) { lang = "ENP"; }
                //日文对应大图标需要使用LP_GetProductSYMBOLUnicode
            else if (Regex.IsMatch(language, @"^ja-jp$")) { proName = "LP_GetProductSYMBOLUnicode"; lang = "JP"; }
            else if (Regex.IsMatch(language, @"^de-de$")) { lang = "ENP"; }

            SqlDataAdapter sda = DB.GetSqlDataAdapter(proName, new SqlParameter("@CBNumber", cbnumber), new SqlParameter("@SYMBOL_TYPE", lang));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            // The list is presized to the row count and gets one SYMBOL_TEXT per row. No rows give
            // an empty list, not null.
            List<string> new_list = new List<string>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
            {
                new_list.Add(dr["SYMBOL_TEXT"].ToString());
            }

            return new_list;
        }

        /// <summary>
        /// The procedure and symbol type are chosen exactly as in GetProductSYMBOL. The difference
        /// is that each symbol is wrapped in a link.
        /// </summary>
        public static List<string> GetProductSYMBOLUS(string cbnumber,string language)
        {
            string lang = "CNP";
            string proName = "LP_GetProductSYMBOL";
            if (Regex.IsMatch(language, @"^en-us$"))
            {
                lang = "ENP";
            }
            //日文对应大图标需要使用LP_GetProductSYMBOLUnicode
            else if (Regex.IsMatch(language, @"^ja-jp$"))
            {
                proName = "LP_GetProductSYMBOLUnicode";
                lang = "JP";
            }
            else if (Regex.IsMatch(language, @"^de-de$"))
            {
                lang = "ENP";
            }
            SqlDataAdapter sda = DB.GetSqlDataAdapter(proName, new SqlParameter("@CBNumber", cbnumber), new SqlParameter("@SYMBOL_TYPE", lang));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            List<string> new_list = new List<string>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
            {
                // The link target uses the CBNumber column from the row. For example, CBNumber
                // "CB1" and text "T" give <a href="/ChemicalProductProperty_EN_CB1.htm"
                // target="_blank">T</a>.
                new_list.Add("<a href=\"/ChemicalProductProperty_EN_" + dr["CBNumber"].ToString() + ".htm\" target=\"_blank\">" + dr["SYMBOL_TEXT"].ToString() + "</a>");
            }

            return new_list;
        }
        /// <summary>
        /// 供应商数量
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <returns></returns>
        public static string GetSupplierCountFromProduct(string cbnumber)
        {
            // Type "B" asks the procedure for the count. The first cell of the first row is
            // returned as text, and an empty result makes Rows[0] throw IndexOutOfRangeException.
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_GetSupplierCountByCBNumber",
                new SqlParameter("@CBNumber", cbnumber), new SqlParameter("@Type", "B"));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 供应商国家
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static List<Property> GetSupplierNationalityFromProduct(string cbnumber, string language)
        {
            // This uses the same procedure as the supplier count. Type "A" is sent for zh-cn and
            // "AE" for every other language string.
            string language_type = "A";
            if (!Regex.IsMatch(language, @"^zh-cn$"))
            {
                language_type = "AE";
            }
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_GetSupplierCountByCBNumber",
                new SqlParameter("@CBNumber", cbnumber), new SqlParameter("@Type", language_type));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            List<Property> nationalityList = new List<Property>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
            {
                Property Pr = new Property();
                // Name carries the supplier count and Value carries the country name. The country
                // column is Chinese for zh-cn and the other column otherwise.
                Pr.Name = dr["SSCount"].ToString();
                if (Regex.IsMatch(language, @"^zh-cn$"))
                {
                    Pr.Value = dr["SCNationality"].ToString();
                }
                else
                {
                    Pr.Value = dr["SNationality"].ToString();
                }
                nationalityList.Add(Pr);
            }
            return nationalityList;
        }

        /// <summary>
        ///  获取国家内的供应商
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <param name="language"></param>
        /// <param name="nationality"></param>
        /// <returns></returns>
        public static List<SupplierFromProductEntity> GetSupplierFromNationalityAndProduct(string cbnumber, string language, string nationality, string ip)
        {
            // zh-cn uses the _Lang procedure with ShowLanguage "CN". Any other language switches
            // to the HW_IP procedure with "EN".
            string name = "LP_GetProductSuppliersByCBNumber_NoTelFax_FobidenURL_Lang";
            string ShowLanguage = "CN";
            DataSet ds = new DataSet();
            if (!Regex.IsMatch(language, @"^zh-cn$"))
            {
                name = "LP_GetProductSuppliersByCBNumber_NoTelFax_FobidenURL_HW_IP";
                ShowLanguage = "EN";
            }
            // Only the Chinese call adds @LangStr, which gets the same "CN" value as
            // @ShowLanguage.
            if (Regex.IsMatch(language, @"^zh-cn$"))
            {
                SqlDataAdapter sda = DB.GetSqlDataAdapter(name, new SqlParameter("@CBNumber", cbnumber), new SqlParameter("@SupplierNationality", nationality), new SqlParameter("@ShowLanguage", ShowLanguage), new SqlParameter("@IP", ip), new SqlParameter("@LangStr", ShowLanguage));
                sda.Fill(ds);
            }
            else
            {
                SqlDataAdapter sda = DB.GetSqlDataAdapter(name, new SqlParameter("@CBNumber", cbnumber), new SqlParameter("@SupplierNationality", nationality), new SqlParameter("@ShowLanguage", ShowLanguage), new SqlParameter("@IP", ip));
                sda.Fill(ds);
            }
            // The Chinese result is read from the first table. Other languages read the second
            // table, so a result with a single table makes Tables[1] throw.
            DataTable dt = ds.Tables[0];
            if (!Regex.IsMatch(language, @"^zh-cn$"))
            {
                dt = ds.Tables[1];
            }
            List<SupplierFromProductEntity> supplierList = new List<SupplierFromProductEntity>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
            {
                SupplierFromProductEntity sfpEntity = new SupplierFromProductEntity();
                if (Regex.IsMatch(language, @"^zh-cn$"))
                {
                    sfpEntity.SupplierName = dr["SupplierCName"].ToString();
                    sfpEntity.Nationality = dr["SCNationality"].ToString();
                    sfpEntity.SupplierSite = dr["URLCN"].ToString();
                }
                else
                {
                    sfpEntity.SupplierName = dr["SupplierEName"].ToString();
                    sfpEntity.Nationality = dr["SNationality"].ToString();
                    // Site URLs are mapped only for en-us, ja-jp and de-de. Any other non-Chinese
                    // language, such as ko-kr, leaves SupplierSite unset.
                    if (Regex.IsMatch(language, @"^en-us$"))
                    {
                        sfpEntity.SupplierSite = dr["URL"].ToString();
                    }
                    else if (Regex.IsMatch(language, @"^ja-jp$"))
                    {
                        sfpEntity.SupplierSite = dr["URLJP"].ToString();
                    }
                    else if (Regex.IsMatch(language, @"^de-de$"))
                    {
                        sfpEntity.SupplierSite = dr["URLDE"].ToString();
                    }
                    // HWOrderValue is filled only for non-Chinese rows. An empty or non-numeric
                    // value makes int.Parse throw FormatException, which aborts the whole list.
                    sfpEntity.HWOrderValue = int.Parse(dr["HWOrderValue"].ToString());
                }
                // These contact and count fields are copied the same way for every language.
                sfpEntity.Tel = dr["Tel"].ToString();
                sfpEntity.Fax = dr["Fax"].ToString();
                sfpEntity.Email = dr["Email"].ToString();
                sfpEntity.CBSID = dr["CBSID"].ToString();
                sfpEntity.ProdCount = dr["ProdCount"].ToString();
                sfpEntity.ECEI = dr["ECEI"].ToString();
                supplierList.Add(sfpEntity);
            }
            return supplierList;
        }

        public static string GetChemBookProductReagent_Price_CN(string cbnumber, string type)
        {
            DataSet ds = new DataSet();
            // ShowType is always sent as "CN", whatever is passed as type.
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_MT_GetChemBookProductReagent_Price", new SqlParameter("@CBNumber", cbnumber), new SqlParameter("@ShowType", "CN"));
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];

            if (dt.Rows.Count > 0)
            {
                StringBuilder s = new StringBuilder();
                foreach (DataRow dr in dt.Rows)
                {
                    // Each row becomes its own ul block of labelled li items. Any "<BR>" in the
                    // product name is replaced by a space so the name stays on one line.
                    s.Append("<ul class=\"list-hh  marginTB20\" data-table=\"true\">");
                    s.Append("<li><span>更新日期：</span>" + dr["价格更新日期"].ToString() + "</li>");
                    s.Append("<li><span>产品编号：</span>" + dr["OriginalID"].ToString() + "</li>");
                    s.Append("<li><span>产品名称：</span>" + dr["ProdName"].ToString().Replace("<BR>", " ") + "</li>");
                    s.Append("<li><span>CAS编号：</span>" + dr["CAS"].ToString() + "</li>");
                    s.Append("<li><span>包装：</span>" + dr["Package"].ToString() + "</li>");
                    s.Append("<li><span>价格：</span>" + dr["PriceTxt"].ToString() + "</li>");
                    s.Append("</ul>");
                }
                return s.ToString();
            }
            // An empty string, not null, signals that the product has no reagent prices.
            return string.Empty;
        }

        public static string GetProductDescription(string cbnumber)
        {
            DataSet ds = new DataSet();
            // The language is fixed to "EN". Only the first cell of the first row is returned, and
            // an empty string comes back when there is no row.
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_Select_ChemBookProduct_Intro_CBNumber", new SqlParameter("@CBNumber", cbnumber), new SqlParameter("@Language", "EN"));
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToString();
            }
            return string.Empty;
        }

        public static Boolean ShowProductInfo(string cbnumber)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter sda = DB.GetSqlDataAdapter("LP_Select_ShowEnProdIntro_ShowEnProdIntro", new SqlParameter("@CBNumber", cbnumber));
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                // The result is false only when the first cell's text is exactly "0". Any other
                // value, and also a missing row, gives true, so the intro is shown by default.
                return dt.Rows[0][0].ToString() == "0" ? false : true;
            }
            return true;
        }
        /// <summary>
        /// 判断此化学品是否有供应商参与
        /// </summary>
        /// <param name="cbnumber"></param>
        /// <returns></returns>
        public static string CheckProductToSupplier(string cbnumber)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter sda = DB.GetSqlDataAdapter("CheckProductToSupplier", new SqlParameter("@CBNumber", cbnumber));
            sda.Fill(ds);
            DataTable dt = ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                // The first row's ProductName is returned, or an empty string when the procedure
                // returns no rows.
                return dt.Rows[0]["ProductName"].ToString();
            }
            return "";
            
        }


        /// <summary>
        /// 微信关注
        /// </summary>
        /// <param name="model"></param>
        public static void SaveWeiXinUserStore(WeiXinApi.WeiXinUserModel model)
        {
            // Null or empty strings are replaced with "", so none of the text parameters carries
            // null. subscribe, sex and subscribeDate are passed exactly as they are on the model.
            SqlParameter[] pros = 
            {
                new SqlParameter("@subscribe",model.subscribe),
                new SqlParameter("@openid",string.IsNullOrEmpty(model.openid)?"":model.openid),
                new SqlParameter("@nickname",string.IsNullOrEmpty(model.nickname)?"":model.nickname),
                new SqlParameter("@sex",model.sex),
                new SqlParameter("@subscribeDate",model.subscribeDate),
                new SqlParameter("@headimgurl",string.IsNullOrEmpty(model.headimgurl)?"":model.headimgurl),
                new SqlParameter("@province",string.IsNullOrEmpty(model.province)?"":model.province),
                new SqlParameter("@city",string.IsNullOrEmpty(model.city)?"":model.city),
                new SqlParameter("@country",string.IsNullOrEmpty(model.country)?"":model.country),
                new SqlParameter("@remark",string.IsNullOrEmpty(model.remark)?"":model.remark),
                new SqlParameter("@unionid",string.IsNullOrEmpty(model.unionid)?"":model.unionid),
            };
            // The save runs as a stored procedure and returns nothing. Any database exception
            // reaches the caller.
            DB.ExecuteNoQuery("LP_Save_WeiXinUserStore", CommandType.StoredProcedure, pros);
        }

        public static WeiXinApi.WeiXinUserModel GetWeiXinUserModel(string openId)
        {
            // A null or empty openId returns null at once, without a query.
            if (string.IsNullOrEmpty(openId)) return null;
            
            // The query filters on Subscribe=1, so a user who has unsubscribed also yields null.
            var sda = DB.GetSqlDataAdapter("SELECT * FROM chembook.dbo.WeiXinUserStore WHERE Subscribe=1 AND CBOpenID=@openId",
                CommandType.Text,
                new SqlParameter("@openId", openId));
            var dt = new DataTable();
            sda.Fill(dt);
            // Exactly one matching row is required. Zero rows or duplicate rows for the same open
            // id both return null.
            if (dt.Rows.Count == 1)
            {
                var dr = dt.Rows[0];
                // subscribe_time is rebuilt as whole seconds since 1970-01-01. For example, a
                // SubscribeDate of 1970-01-02 00:00 gives 86400. DateTime.Parse uses the current
                // culture, and a non-numeric Sex or Subscribe makes int.Parse throw.
                return new WeiXinApi.WeiXinUserModel()
                {
                    openid = dr["CBOpenID"].ToString(),
                    nickname = dr["NickName"].ToString(),
                    headimgurl = dr["HeadImgUrl"].ToString(),
                    country = dr["Country"].ToString(),
                    province = dr["Province"].ToString(),
                    city = dr["City"].ToString(),
                    sex = int.Parse(dr["Sex"].ToString()),
                    remark = dr["Remark"].ToString(),
                    subscribe = int.Parse(dr["Subscribe"].ToString()),
                    subscribe_time = (int)(DateTime.Parse(dr["SubscribeDate"].ToString()) - new DateTime(1970, 1, 1)).TotalSeconds,
                    unionid = dr["UnionID"].ToString()
                };
            }

            return null;
        }


        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="mailTo"></param>
        /// <param name="toUserName"></param>
        /// <param name="mailSubject"></param>
        /// <param name="mailBody"></param>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public static bool NetMailSend(string mailTo, string toUserName, string mailSubject, string mailBody, string strFileName)
        {
            // The host and password come from AppSettings and the sender identity is fixed.
            // Everything else is passed through to the private overload.
            string smtpName = ConfigurationManager.AppSettings["SmtpHost"];
            string mailFrom = "noreply@zenmetro.example";
            string mailFromPwd = ConfigurationManager.AppSettings["SmtpPassword"];
            string fromUserName = "ZenmeTro";

            return NetMailSend(smtpName, mailFrom, mailFromPwd, fromUserName, mailTo, toUserName, mailSubject, mailBody, strFileName);
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="smtpName">SMTP服务器名称</param>
        /// <param name="mailFrom">发件人邮箱</param>
        /// <param name="mailFromPwd">发件人密码</param>
        /// <param name="fromUserName">发件人名称</param>
        /// <param name="mailTo">收件人列表(以';'分割)</param>
        /// <param name="toUserName">收件人名称列表</param>
        /// <param name="mailSubject">邮件标题</param>
        /// <param name="mailBody">邮件内容</param>
        /// <param name="strFileName">附件文件路径</param>
        /// <returns></returns>
        private static bool NetMailSend(string smtpName, string mailFrom, string mailFromPwd, string fromUserName, string mailTo, string toUserName, string mailSubject, string mailBody, string strFileName)
        {
            // The result stays false unless client.Send returns without throwing.
            Boolean isSent = false;
            // The port comes from the SmtpPort setting. A missing or non-numeric value throws
            // here, before the try block, so the caller gets an exception instead of false.
            System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient(smtpName, int.Parse(ConfigurationManager.AppSettings["SmtpPort"]));
            // SmtpClient.Timeout is in milliseconds, so 99999 is just under 100 seconds.
            client.Timeout = 99999;
            // Mono's SmtpClient throws on UseDefaultCredentials=true; the credentials below are set explicitly
            client.Credentials = new System.Net.NetworkCredential(mailFrom, mailFromPwd);
            client.DeliveryMethod = SmtpDeliveryMethod.Network;

            // UTF-8 is used for the subject, the body and the sender's display name.
            System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
            message.SubjectEncoding = System.Text.Encoding.UTF8;
            message.BodyEncoding = System.Text.Encoding.UTF8;

            message.From = new System.Net.Mail.MailAddress(mailFrom, fromUserName, System.Text.Encoding.UTF8);
            // An empty recipient string returns false and nothing is sent.
            if (string.IsNullOrEmpty(mailTo)) return false;

            // A string made only of semicolons, such as ";;;", has no address, so it also returns
            // false.
            if (Regex.Match(mailTo, "^;{1,}$").Success) return false;

            // Every recipient is added to Bcc and none to To, so recipients do not see each
            // other's addresses.
            if (mailTo.IndexOf(";") < 0)
            {
                message.Bcc.Add(mailTo.Trim());
            }
            else
            {
                if (mailTo.IndexOf(";") == 0)
                {
                    // One leading semicolon is removed, so ";a@x" becomes "a@x" and takes the
                    // single-address path below.
                    mailTo = mailTo.Substring(1, mailTo.Length - 1);
                }
                if (mailTo.IndexOf(";") < 0)
                    message.Bcc.Add(mailTo.Trim());
                else
                {
                    // Empty pieces from repeated or trailing semicolons are skipped, so
                    // "a@x;;b@y;" adds two Bcc entries.
                    string[] arrad = mailTo.Split(';');
                    for (int i = 0; i < arrad.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(arrad[i]))
                            message.Bcc.Add(arrad[i].Trim());
                    }
                }

            }
            // The body is sent as HTML, so mailBody must already be HTML markup.
            message.IsBodyHtml = true;
            message.Subject = mailSubject;
            message.Body = mailBody;
            // These fixed priority and client headers are added to every message, whatever the
            // caller passes.
            message.Headers.Add("X-Priority", "3");
            message.Headers.Add("X-MSMail-Priority", "Normal");
            message.Headers.Add("X-Mailer", "Microsoft Outlook Express 6.00.2900.2869");
            message.Headers.Add("X-MimeOLE", "Produced By Microsoft MimeOLE V6.00.2900.2869");
            message.Headers.Add("ReturnReceipt", "1");
            // The attachment is read from a file path. A missing file throws in the Attachment
            // constructor, which is outside the try block.
            if (!string.IsNullOrEmpty(strFileName))
            {
                System.Net.Mail.Attachment att = new System.Net.Mail.Attachment(strFileName);
                message.Attachments.Add(att);
            }

            // Any exception from Send is swallowed and reported only as false.
            try
            {
                client.Send(message);
                isSent = true;
            }
            catch (System.Exception)
            {
                isSent = false;
            }

            return isSent;
        }

        /// <summary>
        /// 生成指定长度的随机数
        /// </summary>
        public static int GetRandomByLength(int Length)
        {
            // Length n gives the bounds 10^(n-1) and 10^n - 1, so Length 4 passes 1000 and 9999.
            // Length 10 or more overflows Convert.ToInt32 and throws OverflowException.
            return GetRandom(Convert.ToInt32(Math.Pow(10, Length - 1)), Convert.ToInt32(Math.Pow(10, Length)) - 1);
        }
        /// <summary>
        /// 生成随机数
        /// </summary>
        /// <param name="MinValue">最小值</param>
        /// <param name="MaxValue">最大值</param>
        public static int GetRandom(int MinValue, int MaxValue)
        {
            // MinValue greater than MaxValue throws. Equal bounds return MinValue without reading
            // any random bytes.
            if (MinValue > MaxValue)
            {
                throw new ArgumentOutOfRangeException("MinValue");
            }
            if (MinValue == MaxValue)
            {
                return MinValue;
            }
            // Eight bytes from the cryptographic generator are read as one unsigned 64-bit value.
            byte[] bytes = new byte[8];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            // The width is computed in long before the cast to ulong, so wide bounds cannot
            // overflow int. For MinValue -2000000000 and MaxValue 2000000000 the range is
            // 4000000000. The remainder, from 0 to range-1, is added to MinValue, so bounds 1000
            // and 9999 give 1000 to 9998.
            ulong range = (ulong)((long)MaxValue - MinValue);
            return (int)(MinValue + (long)(BitConverter.ToUInt64(bytes, 0) % range));
        }

        /// <summary>
        /// This is the lock object that guards _Identity. It keeps concurrent callers from reading
        /// the same value.
        /// </summary>
        private static object _IdentitySync = new object();
        /// <summary>
        /// The counter is shared by the whole process. The first call returns 101.
        /// </summary>
        private static int _Identity = 100;
        /// <summary>
        /// 获取不重复项编号(系统启动期间，返回的编号从不重复)
        /// </summary>
        public static int GetRuntimeId()
        {
            lock (_IdentitySync)
            {
                // Once the counter passes int.MaxValue / 10 (214748364), it restarts at 100, so
                // the next id is 101 again. Values repeat only after that wrap.
                if (_Identity > int.MaxValue / 10)
                {
                    _Identity = 100;
                }
                _Identity++;
                return _Identity;
            }
        }

        public static string SendSMS(string content, string mobile)
        {
            // The content is inserted as the code into a fixed Chinese verification-code message.
            string smscontent = string.Format("【Zenmetro】验证码{0}（5分钟内有效），请勿将验证码提供给他人，如非本人操作，请忽略。", content);
            // The first sender gets a second one attached through Next. The returned string is
            // whatever the first sender's Send returns.
            SMSAbstract sms = new ChuangRuiSMS();
            sms.Next = new JiXingTongSMS();
            return sms.Send(smscontent, mobile);
        }
        /// <summary>
        /// 保存永久图文素材
        /// </summary>
        /// <param name="Model"></param>
        internal static void SaveWeiXinNewsForeverSourceMaterial(WeiXinApi.NewsForeverSourceMaterial Model)
        {
            // Nothing is saved when total_count is empty or not positive. A non-numeric
            // total_count makes int.Parse throw.
            if (!string.IsNullOrEmpty(Model.total_count) && int.Parse(Model.total_count) > 0)
            {
                foreach (var item in Model.item)
                {
                    SqlParameter[] pro1 = 
                    {
                        new SqlParameter("@MediaId",item.media_id),
                        new SqlParameter("@Type","News"),
                        new SqlParameter("@UpdateTime",item.update_time),
                    };
                    // Each item's parent row is inserted before its detail rows. All of them share
                    // the item's media_id as MediaId.
                    DB.ExecuteNoQuery("insert into ChemBook.dbo.WeiXin_ForeverSourceMaterial(MediaId, Type, UpdateTime)values(@MediaId, @Type, @UpdateTime)", CommandType.Text, pro1);
                    foreach (var detailItem in item.content.news_item)
                    {
                        SqlParameter[] pro2 = 
                        {
                            new SqlParameter("@MediaId",item.media_id),
                            new SqlParameter("@Title",detailItem.title),
                            new SqlParameter("@ThumbMediaId",detailItem.thumb_media_id),
                            new SqlParameter("@ShowCoverpic",detailItem.show_cover_pic),
                            new SqlParameter("@Author",detailItem.author),
                            new SqlParameter("@Digest",detailItem.digest),
                            new SqlParameter("@Content",detailItem.content),
                            new SqlParameter("@Url",detailItem.url),
                            new SqlParameter("@ContentSourceUrl",detailItem.content_source_url),
                        };
                        DB.ExecuteNoQuery(@"insert into ChemBook.[dbo].[WeiXin_ForeverSourceMaterialDetails](MediaId, Title, ThumbMediaId, ShowCoverpic, Author, Digest, Content, Url, ContentSourceUrl)
                                        values(@MediaId, @Title, @ThumbMediaId, @ShowCoverpic, @Author, @Digest, @Content, @Url, @ContentSourceUrl)", CommandType.Text, pro2);
                    }
                }
            }
        }

        public static DataTable GetCustomerOrderDetailInvoiceNo(string ids)
        {
            // This method opens its own connection from the ZenmeTroDB connection string instead
            // of going through DB.
            var con = new SqlConnection(ConfigurationManager.ConnectionStrings["ZenmeTroDB"].ConnectionString);
            try
            {
                con.Open();
                var cmd = new SqlCommand("LP_Select_PurchaseHelperCustomerOrderDeatil_InvoiceNo", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // All ids travel in one varchar(200) parameter, passed as the single string the
                // caller supplies.
                cmd.Parameters.Add(new SqlParameter("@OrderDetailId", SqlDbType.VarChar, 200));
                cmd.Parameters[0].Value = ids;
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                sda.Fill(dt);
                return dt;
            }
            catch (Exception)
            {
                // Any failure returns null instead of throwing, so callers must check for null.
                return null;
            }
            finally
            {
                // The finally block closes the connection on both the success and the failure
                // path.
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
        }

        public static string GetUserPassword(int id)
        {
            // Two letters are picked from this table of 26 entries using the first two random
            // bytes.
            string[] arr = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "g", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };
            byte[] rand = new byte[6];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(rand);
            }
            // A byte (0 to 255) modulo 26 gives an index from 0 to 25.
            int t1 = rand[0] % arr.Length;
            int t2 = rand[1] % arr.Length;
            // Bytes 2 to 5 form an int, and the mask clears the sign bit, giving a value from 0 to
            // 2147483647.
            string str_rand = (BitConverter.ToInt32(rand, 2) & int.MaxValue).ToString();
            // Short numbers are left-padded to six digits (42 becomes "000042"). Longer ones keep
            // their first six digits (1234567890 becomes "123456"). The result is always two
            // letters followed by six digits.
            if (str_rand.Length <= 6)
            {
                return arr[t1] + arr[t2] + str_rand.PadLeft(6, '0');
            }
            return arr[t1] + arr[t2] + str_rand.Substring(0, 6);
        }
    }
}
